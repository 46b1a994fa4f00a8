/*
 * Loads an ordered list of hint actions from the "data/hints" resource and a per-location routing
 * table from "data/location_routing", restoring each action's done flag from SaveManager keys
 * named "hint_<name>_executed". _currentHint points at the first action not yet done; executeHint
 * marks a matching action done, saves it and moves that index forward. showHint asks
 * localizeTarget where to point: at the target object itself, or, from another location, at the
 * routed object leading toward it. It then passes GUI coordinates to the GUI manager.
 * _highestLevel, the index of the furthest done action, lets getPlacesWithAction list locations
 * with work pending.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.IO;

/// <summary>
/// One action read from an &lt;action&gt; element; level is its zero-based position in the file, so
/// later actions have higher levels.
/// </summary>
public class HintItem
{
		public string name;
		public string eventDrag;
		public string targetZoom;
		public string targetLocation;
		/// <summary>
		/// Object name taken from the element's text; the value "x" makes executeHint match on the
		/// action's own name and location instead.
		/// </summary>
		public string targetName;
		public string moveItem;
		public int level;
		public bool executed;
		public string tutorialID;
		public string hintSpot;
		public string addHintSpot;
		
		public bool notHintAvail;
		
		/// <summary>
		/// When this action is done, every action before it is marked done and saved as well.
		/// </summary>
		public bool executeLower;
}

public class RoutingForLocation
{
	/// <summary>
	/// Maps a target location name to the object to point at when leaving this location for it;
	/// defaultRouting covers unlisted targets, and the value "BACK" points at the bottom centre of
	/// the screen.
	/// </summary>
	public Hashtable _routings;
	public string defaultRouting;
	public string name;
	public string scene;
}

public class HintsManager
{
	private static XmlTextReader xmlReader;
	
	
	ArrayList _hints;
	Hashtable _locRouting;
	GameManager gm;
	int _currentHint;
	int _highestLevel;

	/// <summary>
	/// Index of the action last shown, or -1; when that action is done, the GameManager's hint
	/// timer restarts.
	/// </summary>
	int _hintJustShowed;

	bool _hintWasShowed;
	string _useItem;
	
	/// <summary>
	/// Object to move for the current action; when set, it takes the main pointer and the real
	/// target gets the additional pointer.
	/// </summary>
	GameObject _additionalObject;
	
	bool _noHint;
	/// <summary>
	/// Raised at start and whenever the current index moves onto an action with a tutorialID;
	/// getAndExecuteTutorial consumes it.
	/// </summary>
	bool _tutorialReady;
	
	bool _back;
	
	public HintsManager(GameManager g)
	{
		gm = g;
		_hints = new ArrayList();
		_locRouting = new Hashtable();
		
		_noHint = false;
		_hintWasShowed = false;
		_hintJustShowed = -1;
		
		_highestLevel = 0;
		
		loadHintsXML();
		
		loadLocationRouting();
		
		_currentHint = 0;

		_tutorialReady = true;
		
		refreshCurrentHint();
	}
	
	public bool showHint()
	{	
		if(_currentHint < _hints.Count && ((HintItem)_hints[_currentHint]).notHintAvail == false){
			_hintJustShowed = _currentHint;
			_hintWasShowed = true;
			_noHint = false;
			HintItem hi = (HintItem)_hints[_currentHint];
			GameObject target = localizeTarget(hi);
			MainConsts.DebugLog("hint: " + hi.name);
			
			if(_additionalObject != null){
				if(((HintItem)_hints[_currentHint]).addHintSpot != null){
					if(GameObject.Find(hi.addHintSpot) != null){
						_additionalObject = GameObject.Find(hi.addHintSpot);
					}
				}
				Camera mc = GameObject.Find("Main Camera").camera;
				Vector3 v = mc.WorldToScreenPoint(_additionalObject.transform.position);
				// WorldToScreenPoint measures y from the bottom, so Screen.height - v.y gives the
				// top-down y the GUI uses.
				gm.getGUIManager().hintToScreenPoint(v.x, Screen.height-v.y);
			}
			
			if(_noHint == false){
				if(target != null){
	
					if(gm.getCurrentLocation().name == hi.targetLocation && hi.hintSpot != null)
					{
						if(GameObject.Find(hi.hintSpot) != null){
							target = GameObject.Find(hi.hintSpot);
						}
					}
					
					Camera mc = GameObject.Find("Main Camera").camera;
					Vector3 v = mc.WorldToScreenPoint(target.transform.position);
					if(_additionalObject != null)
					{
						gm.getGUIManager().additionalHintToScreenPoint(v.x, Screen.height-v.y);
					}
					else
					{
						gm.getGUIManager().hintToScreenPoint(v.x, Screen.height-v.y);
					}
				}else{
					// No object to point at: a BACK route points at the bottom centre; otherwise a
					// fixed spot is used, centred at (1093, 113) on a 1280x720 screen (1088+5,
					// 108+5).
					if(_back)
					{
						gm.getGUIManager().hintToScreenPoint(Screen.width/2, Screen.height*(0.95f));						
					}
					else
					{
						Rect r = new Rect(0.85f*Screen.width, 0.15f*Screen.height, 10,10);
						
						float x = r.x + r.width/2;
						float y = r.y + r.height/2;
						gm.getGUIManager().hintToScreenPoint(x, y);
					}
				}
			}
			
			if(_useItem != string.Empty)
			{
				gm.getGUIManager().forceShowItem(_useItem);
			}
			
			// False only when nothing at all could be pointed at or shown.
			if(_noHint == true && _additionalObject == null && _useItem == string.Empty){
				return false;
			}
			return true;
		}
		return false;
	}
	
	public void executeHint(string locName, string target, string itemDragged)
	{
		bool done = false;
		// Scans forward from the current action and stops at the first match, so at most one
		// action is done per call.
		for(int i=_currentHint; i<_hints.Count && done == false; i++){
			string hint = ((HintItem)_hints[i]).targetName;
			string loc = locName;
			// Example: an action with text "x" and name "openGate" matches target "openGate"
			// whatever locName was passed, because loc becomes the action's own location.
			if(hint == "x"){
				hint = ((HintItem)_hints[i]).name;
				loc = ((HintItem)_hints[i]).targetLocation;
			}
			if(((HintItem)_hints[i]).executed == false && loc == ((HintItem)_hints[i]).targetLocation && hint == target)
			{
				if(((HintItem)_hints[i]).eventDrag == null || ((HintItem)_hints[i]).eventDrag == itemDragged){
					SaveManager.setIntKey("hint_"+((HintItem)_hints[i]).name+"_executed", 1);
					gm.hintExecuted();
					if(i == _hintJustShowed){
						_hintJustShowed = -1;
						gm.restartHintTimer();
					}
					((HintItem)_hints[i]).executed = true;
					if(((HintItem)_hints[i]).level > _highestLevel){
						_highestLevel = ((HintItem)_hints[i]).level;
					}
					if(((HintItem)_hints[i]).executeLower == true)
					{
						executeUntilIndex(i);
					}
					_hintWasShowed = false;
					done = true;
				}
			}
		}
		refreshCurrentHint();
	}
	
	public string getLocationsSceneNumber(string locName)
	{
		if(_locRouting.ContainsKey(locName))
		{
			RoutingForLocation rl = (RoutingForLocation)_locRouting[locName];
			return rl.scene;
		}
		return string.Empty;
	}
	
	public ArrayList getPlacesWithAction()
	{
		ArrayList places = new ArrayList();
		for(int i=0; i<_hints.Count; i++)
		{
			HintItem hi = (HintItem)_hints[i];
			// Admits pending actions up to one past the furthest done one; with _highestLevel 4,
			// levels 0 to 5 qualify.
			if(hi.executed == false && hi.level <= _highestLevel+1)
			{
				if(places.Contains(hi.targetLocation) == false)
				{
					places.Add(hi.targetLocation);
				}
			}
		}
		return places;
	}
	
	private void	refreshCurrentHint()
	{
		if(_currentHint < _hints.Count)
		{
			int oldHint = _currentHint;
			if(((HintItem)_hints[_currentHint]).executed == true)
			{
				while(_currentHint < _hints.Count && ((HintItem)_hints[_currentHint]).executed == true)
				{
					_currentHint++;
				}
			}
			
			if(_currentHint < _hints.Count)
			{
				// Raised only when the index actually moved, so the tutorial for an action that is
				// already current is not offered again.
				if(oldHint != _currentHint && ((HintItem)_hints[_currentHint]).tutorialID != null)
				{
					_tutorialReady = true;
				}
			}
		}
	}
	
	private void executeUntilIndex(int index)
	{
		for(int i=0; i<=index; i++){
			HintItem hi = (HintItem)_hints[i];
			hi.executed = true;
			SaveManager.setIntKey("hint_"+hi.name+"_executed", 1);
		}
		// The action at index is done now, so the refreshCurrentHint call in executeHint moves
		// past it.
		if(_currentHint < index){
			_currentHint = index;
		}
		
		HintItem h = (HintItem)_hints[index];
		if(_highestLevel < h.level){
			_highestLevel = h.level;
		}
	}
	
	public void unexecuteHint(string hint)
	{
		for(int i=0; i<_hints.Count; i++){
			// Every action with this name is saved as not done, and the index moves back so that
			// action is hinted again.
			if(((HintItem)_hints[i]).name == hint){
				((HintItem)_hints[i]).executed = false;
				SaveManager.setIntKey("hint_"+hint+"_executed", 0);
				if(_currentHint > i){
					_currentHint = i;
				}
			}
		}
	}
	
	public string getAndExecuteTutorial()
	{
		string tut = null;
		// Returns the current tutorialID once per raise; null when the flag is not raised, the
		// list is exhausted, or the action has no tutorial.
		if(_tutorialReady && _currentHint < _hints.Count){
			tut = ((HintItem)_hints[_currentHint]).tutorialID;
		}
		_tutorialReady = false;
		return tut;
	}
	
	private void loadHintsXML()
	{
		TextAsset textAsset = Resources.Load("data/hints") as TextAsset;
		StringReader st = new StringReader(textAsset.text);
		xmlReader = new XmlTextReader(st);
		xmlReader.XmlResolver = null;
		int c = 0;
		
		if(xmlReader != null)
		{
			xmlReader.MoveToFirstAttribute();
			while(xmlReader.Read())
			{
				if(xmlReader.Name == "action")
				{
					HintItem hi = new HintItem();
					hi.name = xmlReader.GetAttribute("name");
					hi.eventDrag = xmlReader.GetAttribute("drag");
					hi.targetZoom = xmlReader.GetAttribute("zoom");
					hi.moveItem = xmlReader.GetAttribute("moveitem");
					if(xmlReader.GetAttribute("executeLower") == "true")
					{
						hi.executeLower = true;
					}
					else
					{
						hi.executeLower = false;
					}
					hi.targetLocation = xmlReader.GetAttribute("location");
					hi.level = (c++);
					hi.tutorialID = xmlReader.GetAttribute("tutorial");
					hi.hintSpot = xmlReader.GetAttribute("hintSpot");
					hi.addHintSpot = xmlReader.GetAttribute("addHintSpot");
					
					if(xmlReader.GetAttribute("notHintAvail") == "true")
					{
						hi.notHintAvail = true;
					}
					else
					{
						hi.notHintAvail = false;
					}
					hi.executed = false;
					if(SaveManager.getIntKey("hint_"+hi.name+"_executed") == 1)
					{
						if(hi.level > _highestLevel){
							_highestLevel = hi.level;
						}
						hi.executed = true;
					}
					// Raw line breaks in the text become spaces, then literal backslash-n pairs
					// become real line breaks.
					string hintName = xmlReader.ReadString();
					hintName = hintName.Replace("\n", " ");
					hintName = hintName.Replace("\\n", "\n");
					hi.targetName = hintName;
					_hints.Add(hi);
				}
			}
		}else{
			Debug.LogError("Reading error");
		}
	}
	
	private void loadLocationRouting()
	{
		TextAsset textAsset = Resources.Load("data/location_routing") as TextAsset;
		StringReader st = new StringReader(textAsset.text);
		xmlReader = new XmlTextReader(st);
		xmlReader.XmlResolver = null;

		if(xmlReader != null)
		{
			xmlReader.MoveToFirstAttribute();
			while(xmlReader.Read())
			{
				if(xmlReader.Name == "location")
				{
					RoutingForLocation rl = new RoutingForLocation();
					rl.name = xmlReader.GetAttribute("name");
					rl.scene = xmlReader.GetAttribute("scene");
					rl.defaultRouting = xmlReader.GetAttribute("default");
					rl._routings = new Hashtable();
					
					// Starting at index 3 assumes name, scene and default come first; every later
					// attribute is "target|object", e.g. "hall|doorHall". A value without '|'
					// throws, and so does a repeated key.
					for(int i=3; i<xmlReader.AttributeCount; i++)
					{
						string at = xmlReader.GetAttribute(i);
						string [] allparts = at.Split('|');
						
						rl._routings.Add(allparts[0], allparts[1]);
					}
					
					_locRouting.Add(rl.name, rl);
				}
			}
		}else{
			Debug.LogError("Reading error");
		}
	}
	
	private GameObject localizeTarget(HintItem hi)
	{
		_useItem = string.Empty;
		_additionalObject = null;
		
		_back = false;
		
		if(gm.getCurrentLocation().name != hi.targetLocation)
		{
			// From another location, no pointer is resolved while zoomed in or while the camera is
			// off its main position.
			if(gm.getZoomedObject() != null || gm.getCurrentCameraPosition() != CameraPosition.main){
				return null;
			}
		}
		
		if(gm.getCurrentLocation().name != hi.targetLocation)
		{
			// A current location missing from the routing table sets _noHint; otherwise the
			// route's object is looked up by name.
			if(_locRouting.ContainsKey(gm.getCurrentLocation().name)){
				RoutingForLocation rl = (RoutingForLocation)_locRouting[gm.getCurrentLocation().name];
				string useName = string.Empty;
				
				if(rl._routings.ContainsKey(hi.targetLocation) == true){
					useName = (string)rl._routings[hi.targetLocation];
				}else{
					useName = rl.defaultRouting;
				}
				
				if(useName == "BACK"){
					_back = true;
					return null;
				}
				return GameObject.Find(useName);
			}else{
				_noHint = true;
				return null;
			}
		}
		
		if(gm.getZoomedObject() != null)
		{
			if(hi.targetZoom != gm.getZoomedObject().name)
			{
				return null;
			}
		}

		if(hi.targetZoom != null && hi.targetZoom != string.Empty)
		{
			if(gm.getZoomedObject() == null)
			{
				return GameObject.Find(hi.targetZoom);
			}
		}
		if(hi.targetZoom != null && hi.targetZoom != string.Empty)
		{
			if(gm.getZoomedObject() != null)
			{
				if(gm.getZoomedObject().name != hi.targetZoom)
				{
					return null;	
				}
			}
		}
		
		if(hi.eventDrag != null)
		{
			_useItem = hi.eventDrag;
		}
		
		
		if(hi.moveItem != null)
		{
			_additionalObject = GameObject.Find(hi.moveItem);
		}
		
		GameObject target = GameObject.Find(hi.targetName);
		
		if(target == null){
			_noHint = true;
		}
		
		return target;
	}
	
	public bool hintWasShowed()
	{
		return _hintWasShowed;
	}
	
	public bool isNextHintValid(GameManager gm)
	{
		if(_currentHint >= _hints.Count || ((HintItem)_hints[_currentHint]).notHintAvail)
		{
			return false;
		}

		// While a mini-game with an HOPManager runs, only actions in the current location are
		// valid.
		if(gm.getActiveMiniGame() != null && gm.getActiveMiniGame().GetComponent<HOPManager>() != null && 
			((HintItem)_hints[_currentHint]).targetLocation != gm.getCurrentLocation().name){
			return false;
		}
		
		return true;
	}
}
