/*
 * Base behaviour for a location. Unity's Start and Update call the virtual internalStart and
 * internalUpdate hooks. onActivate and onDeactivate run on entering and leaving, eventHit handles
 * clicks or named events, and dragItem handles drops. The default click handling runs hints,
 * passes the click to TargetItem and miniGameManager, and applies ItemInfo behaviours: discover,
 * push, switch animation and change location. onActivate also places the cat, plays the location
 * intro and works through the game state's queue of late delegate names.
 */
using UnityEngine;
using System.Collections;
using System;


public class LocationInfo : MonoBehaviour
{
	public const int DEFAULT_FOV=60;
	public SublocationCamera cameraLocation;
	/// <summary>
	/// Maps CameraPosition to SublocationCamera and is filled by initSubLocationCameras. onActivate
	/// reads cameraLocation when it places the cat.
	/// </summary>
	protected Hashtable _subLocationCameras;
	/// <summary>
	/// Start sets this from activeInHierarchy; after that, onActivate and onDeactivate keep it up
	/// to date.
	/// </summary>
	protected bool _active=false;
	/// <summary>
	/// Null when no object named "kotek" exists at Start.
	/// </summary>
	protected CatControl _cat=null;
	/// <summary>
	/// These objects are enabled when the location activates and disabled when it deactivates.
	/// </summary>
	public GameObject[] deactivateOutsideLocation;
	/// <summary>
	/// Intro trigger, handled on arrival only while it is active in the hierarchy.
	/// </summary>
	public GameObject locInit;
	public GameObject locationBack;
	public GameObject changeLocationMoveCamera;

	public GameObject startAnimation;
	public string startAnimationName;

	public string locationName;

	void Start(){
		_active=gameObject.activeInHierarchy;
		if(GameObject.Find("kotek")!=null)
			_cat=GameObject.Find("kotek").GetComponent<CatControl>();
		else _cat=null;
		internalStart();
	}

	void Update(){
		internalUpdate();
	}
	
	protected virtual void internalStart(){
	}

	protected virtual void internalUpdate(){
	}

	public bool isActivated(){
		return _active;
	}

	public virtual bool useItem(GameManager gameManager,Sprite item){
		return false;
	}

	/// <summary>
	/// Uses the target's TargetItem to handle the drop. If that succeeds, it runs the hint for the
	/// target and item pair and clears the current hint. It returns false when the target has no
	/// TargetItem.
	/// </summary>
	public virtual bool dragItem(GameManager gameManager,Sprite item, GameObject draggedOnto){
		bool success=false;
		if(draggedOnto.GetComponent<TargetItem>()!=null)
			success=draggedOnto.GetComponent<TargetItem>().handleDrag(gameManager,item.name);
		if(success){
			gameManager.executeHint(draggedOnto.name, item.name);
			gameManager.getGUIManager().removeCurrentHint();
		}
		return success;
	}

	public virtual void eventHit(GameManager gameManager,GameObject eventObject){
		// The hint runs for plain clicks: no TargetItem, one that accepts no items, or one that
		// allows clicks. A target that is waiting for an item skips the hint, but handleClick is
		// still called.
		if(eventObject.GetComponent<TargetItem>()==null||
		   eventObject.GetComponent<TargetItem>().acceptItems.Length==0
		   ||eventObject.GetComponent<TargetItem>().allowClick)
			gameManager.executeHint(eventObject.name,string.Empty);
		if(eventObject.GetComponent<TargetItem>()!=null){
			eventObject.GetComponent<TargetItem>().handleClick();
		}
		if(gameObject.GetComponent<miniGameManager>()!=null){
			gameObject.GetComponent<miniGameManager>().eventFired(eventObject);
		}
		if(eventObject.GetComponent<ItemInfo>()!=null){
			// A discover item calls setActive(false) on its ItemInfo after it is clicked.
			if(eventObject.GetComponent<ItemInfo>().eventBehaviour=="discover"&&
			   eventObject.GetComponent<ItemInfo>()!=null){
					eventObject.GetComponent<ItemInfo>().setActive(false);
			}
			// Pushing happens once. A Rigidbody is added if missing, set to mass 10 and given an
			// impulse of pushForce. The behaviour is then cleared so later clicks do nothing,
			// Serialize is called and any sound plays.
			if(eventObject.GetComponent<ItemInfo>().eventBehaviour=="pushable"){
				Rigidbody rid=eventObject.GetComponent<Rigidbody>();
				if(rid==null)
					rid=eventObject.AddComponent<Rigidbody>();
				rid.mass=10.0f;
				rid.AddForce(eventObject.GetComponent<ItemInfo>().pushForce , ForceMode.Impulse);
				eventObject.GetComponent<ItemInfo>().eventBehaviour=string.Empty;
				eventObject.GetComponent<ItemInfo>().Serialize();
				if(eventObject.GetComponent<AudioSource>()!=null)eventObject.GetComponent<AudioSource>().PlayDelayed(0.0f);
			}
			if(eventObject.GetComponent<ItemInfo>().eventBehaviour=="switchable"){
				Animation anim=eventObject.GetComponent<Animation>();
				if(anim!=null&&!anim.isPlaying){
					string nextName=string.Empty;
					string firstName=string.Empty;
					bool found=false;
					// Walks the clips in order and picks the one after the last played clip, or
					// the first clip if none follows; found tells playAnimation which case
					// applied.
					foreach (AnimationState state in anim) {
						if(firstName==string.Empty)
							firstName=state.name;
						if(found&&nextName==string.Empty)
							nextName=state.name;
						if(state.name==eventObject.GetComponent<ItemInfo>().lastClipPlayed())
							found=true;
					}
					// Example: with clips A, B and C and B played last, C is chosen and found is
					// true. With C played last nothing follows, so A is chosen with found false,
					// the same as when no clip matched.
					found=nextName!=string.Empty;
					if(!found)
						nextName=firstName;
					if(nextName!=string.Empty)
						eventObject.GetComponent<ItemInfo>().playAnimation(nextName,null,found);
				}
			}
			// The location changes only when no minigame is active.
			if(eventObject.GetComponent<ItemInfo>().changeLocation!=null
			   &&gameManager.getActiveMiniGame()==null)
				gameManager.goToLocation(eventObject.GetComponent<ItemInfo>().changeLocation,true,
				                         eventObject.GetComponent<ItemInfo>().changeLocationMoveCamera);
		}
	}

	/// <summary>
	/// Named events such as "gameSuccess" reach only the hint by default. Subclasses add their own
	/// reactions.
	/// </summary>
	public virtual void eventHit(GameManager gameManager,string eventName){
		gameManager.executeHint(eventName,string.Empty);
	}

	public virtual void animationEndEvent(GameManager gameManager,GameObject eventObject){
	}

	/// <summary>
	/// The base table holds only the main camera, taken from a child named "camera". If there is no
	/// such child, the table stays empty.
	/// </summary>
	public virtual void initSubLocationCameras(){
		_subLocationCameras=new Hashtable();
		initializeCamera(gameObject.transform.FindChild("camera"),CameraPosition.main);

		cameraLocation=(SublocationCamera)_subLocationCameras[CameraPosition.main];
	}

	public virtual void onActivate(bool locChanged){
		GameManager gManager=transform.root.GetComponent<GameManager>();
		if(deactivateOutsideLocation!=null)
		foreach(GameObject go in deactivateOutsideLocation){
			go.SetActive(true);
		}
		_active=true;
		if(gameObject.GetComponent<miniGameManager>()!=null){
			gManager.startMiniGame(gameObject);
			if(gameObject.GetComponent<miniGameManager>().startEvent!=null&&
			   gameObject.GetComponent<miniGameManager>().startEvent.GetComponent<ItemInfo>()!=null)
				gameObject.GetComponent<miniGameManager>().startEvent.GetComponent<ItemInfo>().setColliderActive(false);
		}
		// The cat is placed for each child named catBasePosition. If there is no such child and a
		// cat exists, the cat stops using a base position.
		if(locChanged){
			bool basepos=false;
			for(int i=0;i<transform.childCount;i++){
				if(transform.GetChild(i).name=="catBasePosition"){
					_cat.setBasePosition(transform.GetChild(i).position, 0.1f);
					_cat.locateCat(transform.GetChild(i).position,cameraLocation.theCamera.transform.position);
					basepos=true;
				}
			}
			if(!basepos&&_cat!=null){
				_cat.useBasePosition=false;
			}

		// The intro plays the start animation and marks locInit as the active cutscene, shows its
		// touch speech and fires its TargetItem click. It then calls setActive(false) on locInit's
		// ItemInfo, the same call the discover behaviour uses.
		if(locInit!=null&&locInit.activeInHierarchy&&locInit.GetComponent<ItemInfo>()!=null){
				if(startAnimation!=null&&startAnimation.GetComponent<Animation>()!=null){
					startAnimation.GetComponent<Animation>().Play(startAnimationName);
					gManager.setActiveCutscene(locInit);
				}
				if(locInit.GetComponent<ItemInfo>().touchSpeech!=null){
					transform.root.GetComponent<GUIManager>().setActiveSpeechById(locInit.GetComponent<ItemInfo>().touchSpeech,null);
				}
				if(locInit.GetComponent<TargetItem>()!=null){
					locInit.GetComponent<TargetItem>().handleClick();
				}
				locInit.GetComponent<ItemInfo>().setActive(false);
			}
		}

		// Works through queued names. For example, "item_itemGear" drops the 5-character prefix,
		// finds itemGear, unregisters the name and moves the item to the inventory. "target_"
		// names drop 7 characters and call onAnimated. Any other name goes to recallDelegate,
		// which does not unregister it.
		string nextdel=gManager.getState().getNextLateDelegate();
		while(nextdel!=null){
			MainConsts.DebugLog("Late call to delegate "+nextdel);
			if(nextdel.StartsWith("item_")){
				string itname=nextdel.Substring(5);
				GameObject go=GameObject.Find(itname);
				unregisterDelegate(gManager, nextdel);
				if(go!=null&&go.collider!=null)gManager.moveItemToInventory(go.collider);
				else
					MainConsts.DebugLog("Broken movement item not found:"+itname);
			}else if(nextdel.StartsWith("target_")){
				string itname=nextdel.Substring(7);
				GameObject go=GameObject.Find(itname);
				unregisterDelegate(gManager, nextdel);
				if(go!=null&&go.GetComponent<TargetItem>()!=null)go.GetComponent<TargetItem>().onAnimated(null);
				else
					MainConsts.DebugLog("Broken targetitem animation not found:"+itname);
			}else{
				recallDelegate(nextdel);
			}
			string prev=nextdel;
			nextdel=gManager.getState().getNextLateDelegate();
			// If the queue returns the same name that was just handled, the loop logs an error and
			// stops, so a name that is never removed cannot make it run forever.
			if(prev==nextdel){
				MainConsts.DebugLog("Error: "+ nextdel+ " late delegate called more than once");
				nextdel=null;
			}
		}
	}

	public virtual void onDeactivate(){
		// A location with a minigame ends it before its outside objects are hidden.
		if(gameObject.GetComponent<miniGameManager>()!=null){
			transform.root.GetComponent<GameManager>().endMiniGame();
		}
		if(deactivateOutsideLocation!=null)
			for(int i=0;i<deactivateOutsideLocation.Length;i++){
				deactivateOutsideLocation[i].SetActive(false);
			}
		_active=false;
	}

	/// <summary>
	/// A missing transform adds nothing. Hashtable.Add throws if the position is already in the
	/// table.
	/// </summary>
	protected void initializeCamera(Transform camTr, CameraPosition pos){
		if(camTr!=null){
			Camera cameram=camTr.gameObject.camera;
			_subLocationCameras.Add(pos, new SublocationCamera(cameram,pos));
		}
	}
	public Hashtable getSublocationCameras(){
		return _subLocationCameras;
	}

	public virtual void doSceneBack(GameManager gameManager){
	}

	/// <summary>
	/// A null or empty id picks one of three generic lines. Random.value below 0.33 gives the
	/// first, below 0.66 the second, and anything else the third. A given id is looked up directly.
	/// </summary>
	public void badDragSpeech(string dragSp){
		if(dragSp==null||dragSp==string.Empty){
			float rnd=UnityEngine.Random.value;
			if(rnd<0.33)
				transform.root.gameObject.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("general_inavliddrag1"), null);
			else if(rnd<0.66)
				transform.root.gameObject.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("general_inavliddrag2"), null);
			else
				transform.root.gameObject.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("general_inavliddrag3"), null);
		}
		else
			transform.root.gameObject.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString(dragSp), null);
	}

	public static CameraPosition translateCameraName(string camName){
		if(camName=="camera")return CameraPosition.main;
		return CameraPosition.main;
	}

	/// <summary>
	/// Adds the name to the game state's late delegate queue, which onActivate works through later.
	/// </summary>
	public void registerDelegate(GameManager gameManager, string delName){
		MainConsts.DebugLog("register delegate "+delName);
		gameManager.getState().addLateDelegate(delName);
	}
	
	public void unregisterDelegate(GameManager gameManager, string delName){
		MainConsts.DebugLog("UNregister delegate "+delName);
		gameManager.getState().removeLateDelegate(delName);
	}
	/// <summary>
	/// Does nothing by default. Subclasses override it to act on their own delegate names.
	/// </summary>
	protected virtual void recallDelegate(string delName){}
}
