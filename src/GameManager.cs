/*
 * Runs one scene's gameplay: on the first Update it loads saved state, deactivates every active
 * location and hides bonus items and coins already collected, then each frame drains the hint
 * refill timer and, on difficulty 2, a time-to-move countdown. Player actions such as using,
 * dragging or picking up items and hitting events are passed to the LocationInfo of the current
 * location. Camera moves between locations, sublocations and zoom views go through
 * CameraController components found by name under the scene root. goToLocation, cameraMoved and
 * finishChangeLocation share storedLocInfo and storedOldLocInfo, and a non-null _activeCutscene
 * blocks both navigation and zooming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public GameObject startLocation;
	GameState gs;
	/// <summary>
	/// Set in Start and cleared at the end of the first Update, so the loading work runs once, on
	/// the first frame rather than in Start.
	/// </summary>
	bool _firstUpdate;
	GameObject _currentLocation;
	GUIManager _gui;
	GameObject _activeCutscene;
	GameObject _activeMiniGame;
	HintsManager _hints;
	CameraPosition _currentCamera;
	GameObject _zoomedObject;
	string _miniMapEnabled;
	/// <summary>
	/// Hint refill countdown: each time it drops below zero the GUI hint state steps down by one
	/// and the countdown restarts at HINT_LOAD_TIME. changeLevel saves it under "hintDelay" and the
	/// next first Update restores it.
	/// </summary>
	float _hintLoadingDelay;
	/// <summary>
	/// Hard-mode countdown. hintExecuted and forceMiniGameSkip put it back to TIME_TO_MOVE_HARD.
	/// </summary>
	float _timeToMoveDelay;
	/// <summary>
	/// True only while the main camera is drawn in the inset rect and the additional camera fills
	/// the screen behind it.
	/// </summary>
	bool _isZoomWithBorder;
	
	/// <summary>
	/// Hold the target location and the previous one from goToLocation until finishChangeLocation,
	/// which may run later from the cameraMoved callback.
	/// </summary>
	LocationInfo storedLocInfo;
	LocationInfo storedOldLocInfo;
	
	// Use this for initialization
	void Start () {
		gs = GameState.getInstance();
		
		_firstUpdate = true;
		
		_gui = gameObject.GetComponent<GUIManager>();
		_zoomedObject = null;
		
		_activeCutscene = null;
		_activeMiniGame = null;
		
		_isZoomWithBorder = false;

		_hints = new HintsManager(this);
		
		_currentCamera = CameraPosition.main;
		
		_miniMapEnabled = "";
		
		_hintLoadingDelay = MainConsts.HINT_LOAD_TIME;
		_timeToMoveDelay = MainConsts.TIME_TO_MOVE_HARD;
	}
	
	// Update is called once per frame
	void Update () {
		if(_firstUpdate) {
			// GameState is a singleton, so it can already be loaded from an earlier scene.
			// LoadGame runs only when it is not.
			if(!gs.isLoaded) gs.LoadGame(this);
			
			// Start never runs on objects that the scene holds inactive, so they get their saved state here.
			foreach(ItemInfo item in GetComponentsInChildren<ItemInfo>(true))
				if(!item.gameObject.activeInHierarchy) item.Start();
			
			// FindObjectsOfType returns only active objects, so every location active at load gets
			// onDeactivate before GameState is told the manager is ready.
			LocationInfo[] deactivateLocations = FindObjectsOfType<LocationInfo>();
			foreach( LocationInfo obj in deactivateLocations) {
				obj.onDeactivate();
			}
			
			gs.onGameManagerLoaded(this);
			
			if(MainConsts.SEND_SCENE_LOG) {
				string url = "http://scenelog.example/scene.php?scene=" + name;
				StartCoroutine(LogSceneStart(url));
			}
			
			// A saved delay replaces the default set in Start.
			if(SaveManager.containsKey("hintDelay")) _hintLoadingDelay = float.Parse(SaveManager.getStringKey("hintDelay"));
			_miniMapEnabled = gs.getEnabledMap();
			
			instantiateBonusItems();
			
			_firstUpdate = false;
		}
		
		int diff = gs.getDifficultyLevel();
		if(!MainConsts.FREE2PLAY) {
			// The delay drains only while the hint state is non-zero. Difficulty 0 or -1 uses the
			// easy speed, 1 uses medium, and any other value uses hard. For example, a delay of 10
			// drained at speed 2 goes below zero after just over 5 seconds, and hint state 3
			// becomes 2.
			if(_gui.getHintState() != 0) {
				if(diff == 0 || diff == -1) _hintLoadingDelay -= Time.deltaTime * MainConsts.HINT_LOAD_SPEED_EASY;
				else if(diff == 1) _hintLoadingDelay -= Time.deltaTime * MainConsts.HINT_LOAD_SPEED_MEDIUM;
				else _hintLoadingDelay -= Time.deltaTime * MainConsts.HINT_LOAD_SPEED_HARD;
				
				if(_hintLoadingDelay < 0) {
					_gui.setHintState(_gui.getHintState() - 1);
					_hintLoadingDelay = MainConsts.HINT_LOAD_TIME;
				}
			}
		}
		else _gui.setHintState(0);
		
		// Pauses during a cutscene and while a mini-game reports that it blocks the maximum time.
		// The cast to int truncates, so 3.7 seconds shows as 3.
		if(diff == 2 && _activeCutscene == null) {
			if(_activeMiniGame == null || !_activeMiniGame.GetComponent<miniGameManager>().IsBlockingMaximumTime()) {
				_timeToMoveDelay -= Time.deltaTime;
				getGUIManager().setTimeToMove((int)_timeToMoveDelay);
				// Shown once: its button calls gameOverTime, which reloads the scene.
				if(_timeToMoveDelay <= 0 && getGUIManager().Messages.getActiveMessage() == null) getGUIManager().showMessage(AndroidStringsReader.GetString("general_gameovertime"), gameOverTime);
			}
		}
	}
	
	/// <summary>
	/// Sends the request and yields until it completes. The response is not read.
	/// </summary>
	private IEnumerator LogSceneStart(string url) {
		WWW www = new WWW(url);
		yield return www;
	}
	
	/// <summary>
	/// Starts a new game at the current difficulty and loads the grandpa house scene.
	/// </summary>
	public void gameOverTime() {
		int diff = gs.getDifficultyLevel();
		GameState.getInstance().startNewGame(diff);
		Application.LoadLevel(MainConsts.SCENE_GRANDPA_HOUSE_S);
	}
	
	/// <summary>
	/// The current location gets the first chance to use the item. If it declines,
	/// ItemsLogic.useImmediately is tried. On either success the item leaves the inventory and the
	/// item shift resets. _currentLocation must be set.
	/// </summary>
	public void useItem(Sprite item) {
		LocationInfo locInfo = _currentLocation.GetComponent<LocationInfo>();
		if(locInfo.useItem(this, item)) {
			gs.removeInventoryItem(item);
			_gui.resetItemShift();
		}
		else if(ItemsLogic.useImmediately(this, item)) {
			gs.removeInventoryItem(item);
			_gui.resetItemShift();
		}
	}
	
	/// <summary>
	/// A drop on nothing is ignored. Unlike useItem, a refusal has no useImmediately fallback.
	/// </summary>
	public void dragItem(Sprite item, GameObject draggedOnto) {
		if(draggedOnto != null) {
			LocationInfo locInfo = _currentLocation.GetComponent<LocationInfo>();
			if(locInfo.dragItem(this, item, draggedOnto)) {
				gs.removeInventoryItem(item);
				_gui.resetItemShift();
			}
		}
	}
	
	public void moveItemToInventory(Collider item) {
		// Registers the key "item_<name>", which onSpriteInventoryMoved unregisters when the get
		// animation ends.
		getCurrentLocation().GetComponent<LocationInfo>().registerDelegate(this, "item_" + item.name);
		item.gameObject.GetComponent<ItemInfo>().startGetAnimation(onSpriteInventoryMoved);
		
		// The generic "item" line and its speech priority apply only when the item has no touch
		// speech of its own. onSpriteInventoryMoved clears the priority in both cases.
		if(item.transform.GetComponent<ItemInfo>().touchSpeech == "") {
			_gui.Speech.setPriority(true);
			_gui.setActiveSpeech(AndroidStringsReader.GetString("general_item") + 
				AndroidStringsReader.GetString(item.name), null, Color.blue, FontStyle.Normal, false);
		}
	}
	
	public void onSpriteInventoryMoved(GameObject item) {
		getCurrentLocation().GetComponent<LocationInfo>().unregisterDelegate(this, "item_" + item.name);
		_gui.Speech.setPriority(false);
		
		string itemName = item.name;
		ItemInfo itemInfo = item.GetComponent<ItemInfo>();
		// Items that share a multiID use one sprite at _Sprites/<multiID>; others load
		// _Sprites/<object name>.
		if(itemInfo.multiID != null && itemInfo.multiID != "") {
			itemName = itemInfo.multiID;
		}
		
		Sprite itemSprite = Resources.Load<Sprite>("_Sprites/" + itemName);
		// Throws before the item is hidden or added, so a missing sprite leaves the object in the
		// scene and the inventory unchanged.
		if(itemSprite == null) throw new UnityException("No sprite: " + itemName);
		
		itemInfo.setActive(false);
		
		// The hint key is the object's own name, even when a multiID chose the sprite.
		_hints.executeHint(getCurrentLocation().name, item.name, "");
		
		gs.addInventoryItem(itemSprite, itemInfo.multiID);
		
		// Replaces the clip on this object's AudioSource with "bip_1" and plays it at once.
		AudioSource music = gameObject.GetComponent<AudioSource>();
		AudioClip clip = getGUIManager().rsHolder.FindAudio("bip_1");
		music.clip = clip;
		music.PlayDelayed(0f);
	}
	
	public GameState getState() {
		return gs;
	}
	
	public GameObject getCurrentLocation() {
		return _currentLocation;
	}
	
	public void goToLocation(GameObject locationObj, bool slowRotate = false, GameObject moveCameraFollow = null) {
		if(_activeCutscene == null) {
			// Ignored while the current location is not yet activated, so a change cannot begin
			// before the previous one has finished.
			if(_currentLocation == null || _currentLocation.GetComponent<LocationInfo>().isActivated()) {
				// Re-entering the same location keeps the zoom and stores that location as the old
				// one too, so finishChangeLocation calls onActivate(false) and skips onDeactivate.
				if(_currentLocation != null && _currentLocation != locationObj) {
					resetZoomCamera();
					storedOldLocInfo = _currentLocation.GetComponent<LocationInfo>();
				}
				else storedOldLocInfo = (_currentLocation != null) ? _currentLocation.GetComponent<LocationInfo>() : null;
				
				// Assigned before the LocationInfo check, so an object without one still becomes
				// the current location, but nothing is activated and the camera does not move.
				_currentLocation = locationObj;
				LocationInfo locInfo = (LocationInfo)_currentLocation.GetComponent(typeof(LocationInfo));
				if(locInfo != null) {
					storedLocInfo = locInfo;
					
					storedLocInfo.initSubLocationCameras();
				
					Transform mainCamera = locationObj.transform.root.FindChild("Main Camera");
					
					
					unsetZoomedObject();
					
					_currentCamera = CameraPosition.main;			
					
					// GameState records the location and marks it open before the camera starts
					// moving.
					gs.setLocation(this, locInfo.transform.name);
					gs.addOpenLocation(locationObj.name);
					
					// With no follow target the camera goes straight to the location's camera and
					// activation happens now. Otherwise the camera first moves to the follow
					// target and cameraMoved runs as the callback.
					if(moveCameraFollow == null) {
						((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(
							storedLocInfo.cameraLocation.theCamera.transform, storedLocInfo.cameraLocation.theCamera.fieldOfView, slowRotate, null);
						finishChangeLocation();
					}
					else {
						((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(moveCameraFollow.transform, 
							mainCamera.camera.fieldOfView, slowRotate, cameraMoved);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Activates the location first and then moves the camera on to the location's own camera,
	/// without slow rotation.
	/// </summary>
	void cameraMoved() {
		Transform mainCamera = storedLocInfo.transform.root.FindChild("Main Camera");
		finishChangeLocation();
		((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(
			storedLocInfo.cameraLocation.theCamera.transform, storedLocInfo.cameraLocation.theCamera.fieldOfView, false, null);
	}
	
	void finishChangeLocation() {
		// Moving from A to B calls A.onDeactivate and then B.onActivate(true). Going from A to A
		// calls only A.onActivate(false), and the first location ever gets onActivate(true).
		bool deactivate = (storedOldLocInfo == null) || (storedLocInfo != storedOldLocInfo);
		if(storedOldLocInfo != null && deactivate) storedOldLocInfo.onDeactivate();
		storedLocInfo.onActivate(deactivate);
	}
	
	/// <summary>
	/// Records the sublocation's camera position once the zoom is started. Sublocations never use
	/// the bordered view.
	/// </summary>
	public void goToCameraSubLocation(SublocationCamera sc, bool doSlowRotate) {
		gotoCameraZoom(sc.theCamera, null, doSlowRotate, false);
		
		_currentCamera = sc.cameraPos;
	}
	
	public void gotoCameraZoom(Camera zCamera, GameObject zoomedObj, bool doSlowRotate, bool useAdditionalCamera) {
		if(_activeCutscene == null) {
			// Clears the flag on the previous zoomed object first, so at most one ItemInfo has it
			// set.
			unsetZoomedObject();
			_zoomedObject = zoomedObj;
			if(_zoomedObject != null && _zoomedObject.GetComponent<Collider>() != null && _zoomedObject.GetComponent<ItemInfo>() != null) {
				_zoomedObject.GetComponent<ItemInfo>().setZoomedObject();
			}
			
			Transform mainCamera = _currentLocation.transform.root.FindChild("Main Camera");
			Transform additionalCamera = _currentLocation.transform.root.FindChild("Additional Camera");
			
			((CameraController)mainCamera.GetComponent(typeof(CameraController))).recallDelegate();
			
			// Bordered zoom: the additional camera takes the main camera's current view as a
			// full-screen backdrop, and the main camera zooms inside a centered rect with a 10%
			// margin on each side. With no additional camera nothing moves, although _zoomedObject
			// has already been replaced.
			if(useAdditionalCamera) {
				if(additionalCamera != null) {
					additionalCamera.camera.enabled = true;
					((CameraController)additionalCamera.GetComponent(typeof(CameraController))).controlCamera(
						mainCamera.transform, mainCamera.camera.fieldOfView, false, null);
					
					((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(
						zCamera.transform, zCamera.fieldOfView, doSlowRotate, null);
					mainCamera.camera.rect = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
					_isZoomWithBorder = true;
				}
			}
			else {
				((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(
					zCamera.transform, zCamera.fieldOfView, doSlowRotate, null);
				// A full-screen zoom restores the whole viewport and turns off any backdrop
				// camera.
				mainCamera.camera.rect = new Rect(0f, 0f, 1f, 1f);
				_isZoomWithBorder = false;
				if(additionalCamera != null) {
					additionalCamera.camera.enabled = false;
				}
			}
		}
	}
	
	void unsetZoomedObject() {
		if(_zoomedObject != null && _zoomedObject.GetComponent<Collider>() != null && _zoomedObject.GetComponent<ItemInfo>() != null) {
			_zoomedObject.GetComponent<ItemInfo>().unsetZoomedObject();
		}
		_zoomedObject = null;
	}
	
	/// <summary>
	/// Both eventHit overloads and animationEndEvent need a current location. A location without
	/// LocationInfo makes them do nothing.
	/// </summary>
	public void eventHit(GameObject eventObj) {
		LocationInfo locInfo = _currentLocation.GetComponent<LocationInfo>();
		if(locInfo != null) {
			locInfo.eventHit(this, eventObj);
		}
	}
	
	public void eventHit(string eventStr) {
		LocationInfo locInfo = _currentLocation.GetComponent<LocationInfo>();
		if(locInfo != null) {
			locInfo.eventHit(this, eventStr);
		}
	}
	
	public void animationEndEvent(GameObject eventObj) {
		LocationInfo locInfo = _currentLocation.GetComponent<LocationInfo>();
		if(locInfo != null) {
			locInfo.animationEndEvent(this, eventObj);
		}
	}
	
	public GUIManager getGUIManager() {
		return _gui;
	}
	
	public GameObject getActiveCutscene() {
		return _activeCutscene;
	}
	
	public void setActiveCutscene(GameObject cs) {
		// Starting a different, non-null cutscene first undoes a bordered zoom. Clearing the
		// cutscene with null leaves the camera as it is.
		if(_activeCutscene != cs && cs != null) resetZoomCamera();
		_activeCutscene = cs;
	}
	
	/// <summary>
	/// Acts only while the additional camera is enabled. The main camera moves back to the
	/// backdrop's view and returns to full screen.
	/// </summary>
	void resetZoomCamera() {
		Transform mainCamera = _currentLocation.transform.root.FindChild("Main Camera");
		Transform additionalCamera = _currentLocation.transform.root.FindChild("Additional Camera");
		
		if(additionalCamera != null && additionalCamera.camera.enabled) {
			((CameraController)mainCamera.GetComponent(typeof(CameraController))).controlCamera(
				additionalCamera.transform, additionalCamera.camera.fieldOfView, false, null);
			
			mainCamera.camera.rect = new Rect(0f, 0f, 1f, 1f);
			_isZoomWithBorder = false;
			additionalCamera.camera.enabled = false;
		}
	}

	public void changeLevel(string lev) {
		// Saved so that the first Update in the next scene keeps the current progress of the hint
		// refill.
		SaveManager.setStringKey("hintDelay", _hintLoadingDelay.ToString());
	}
	
	public string getSceneNumber() {
		return GameState.getInstance().getSceneNumber();
	}
	
	public GameObject getSceneRoot() {
		return transform.root.gameObject;
	}
	
	public GameObject getActiveMiniGame() {
		return _activeMiniGame;
	}
	
	public void startMiniGame(GameObject gameRoot) {
		// Passing the running root again does nothing. Passing null clears the mini-game, and
		// startGame is skipped for a root without miniGameManager.
		if(_activeMiniGame != gameRoot) {
			_activeMiniGame = gameRoot;
			if(gameRoot != null && gameRoot.GetComponent<miniGameManager>() != null) {
				gameRoot.GetComponent<miniGameManager>().startGame(this);
			}
		}
	}
	
	public void endMiniGame() {
		_activeMiniGame = null;
	}
	
	public HintsManager getHintsManager() {
		return _hints;
	}
	
	public GameObject getZoomedObject() {
		return _zoomedObject;
	}
	
	public CameraPosition getCurrentCameraPosition() {
		return _currentCamera;
	}
	
	public void executeHint(string hint, string dragItem = null) {
		_hints.executeHint(getCurrentLocation().name, hint, dragItem);
	}
	
	public void unexecuteHint(string hint) {
		_hints.unexecuteHint(hint);
	}
	
	public string getMiniMapEnabled() {
		// In the grandpa inside scene, the grandpa house map is reported as its inside variant.
		// The stored value is not changed.
		if(_miniMapEnabled == MainConsts.MAP_GRANDPA_HOUSE && getSceneNumber() == MainConsts.SCENE_GRANDPA_INSIDE_S) {
			return MainConsts.MAP_GRANDPA_HOUSE_INSIDE;
		}
		return _miniMapEnabled;
	}
	
	public void setMiniMapEnabled(string me) {
		_miniMapEnabled = me;
		gs.setEnabledMap(me);
	}
	
	public void restartHintTimer() {
		// Refills only an empty hint state. In free-to-play it stays at 0.
		if(_gui.getHintState() == 0) _gui.setHintState(MainConsts.FREE2PLAY ? 0 : MainConsts.HINT_STEPS);
	}
	
	public string[] getOpenLocations() {
		string[] openLocs = new string[gs.getOpenLocationsCount()];
		for(int idx=0; idx<gs.getOpenLocationsCount(); idx++) {
			openLocs[idx] = gs.getOpenLocation(idx);
		}
		return openLocs;
	}
	
	void instantiateBonusItems() {
		// FindGameObjectsWithTag returns only active objects. A bonus item is deactivated when its
		// name lacks the current difficulty's ID or when GameState already holds a super variable
		// under its name.
		string diffPref = gs.getDifficultyID(gs.getDifficultyLevel());
		
		GameObject[] bonusItems = GameObject.FindGameObjectsWithTag("bonus_item");
		foreach(GameObject go in bonusItems) {
			if(!go.name.Contains(diffPref) || gs.getSuperVar(go.name) != null) go.SetActive(false);
		}
		
		// Builds the names of the coins not yet collected for this difficulty. If
		// COIN_CHAPTER_COUNT were 3 and coin_<id>_2 were collected, only coin_<id>_1 and
		// coin_<id>_3 would stay visible.
		ArrayList goldItemsActive = new ArrayList();
		// Indices run from 1 to COIN_CHAPTER_COUNT, as GameState saves them.
		for(int cIdx = 1; cIdx <= MainConsts.COIN_CHAPTER_COUNT; cIdx++) {
			string bName = "coin_" + diffPref + "_" + cIdx;
			if(gs.getSuperVar("coin_" + diffPref + "_" + cIdx) == null) goldItemsActive.Add(bName);
		}
		
		GameObject[] goldItems = GameObject.FindGameObjectsWithTag("gold_coin");
		foreach(GameObject go in goldItems) {
			if(!goldItemsActive.Contains(go.name)) {
				ItemInfo ii = go.GetComponent<ItemInfo>();
				// Every other tagged coin, including those of other difficulties, keeps its object
				// active and only has its renderer hidden.
				ii.setRendererActive(false);
			}
		}
	}
	
	public void bonusHit(Collider item) {
		if(item.transform.GetComponent<ItemInfo>().touchSpeech == "") {
			_gui.setActiveSpeech(AndroidStringsReader.GetString("general_bonus"), null, Color.blue, FontStyle.Normal, false);
		}
		// The priority is set even when the item has its own touch speech. onBonusMoved clears it.
		_gui.Speech.setPriority(true);
		item.gameObject.GetComponent<ItemInfo>().startGetAnimation(onBonusMoved);
	}
	
	public void onBonusMoved(GameObject item) {
		_gui.Speech.setPriority(false);
		item.GetComponent<ItemInfo>().setActive(false);
		// Checked before addSuperVar records this bonus, so the message marks the first bonus
		// collected.
		if(gs.getBonusCount() == 0) {
			_gui.showMessage(AndroidStringsReader.GetString("general_first_bonus"), delegate() {});
		}
		
		gs.addSuperVar(item.name, "1");
		
		BonusItemsScene.refreshSuperBonusState();
	}
	
	public void goldHit(Collider item) {
		item.gameObject.GetComponent<ItemInfo>().startGetAnimation(onGoldMoved);
		
		// The text shows the total after this coin, gold plus one, because onGoldMoved stores the
		// new count only when the animation ends. With 4 gold the player reads 5.
		_gui.setActiveSpeech(AndroidStringsReader.GetString("general_coin") + "\n\n" + 
			AndroidStringsReader.GetString("general_have") + (gs.getGold() + 1).ToString() + AndroidStringsReader.GetString("general_gold"),
			null, Color.blue, FontStyle.Normal, false);
	}
	
	public void onGoldMoved(GameObject item) {
		item.GetComponent<ItemInfo>().setActive(false);
		// The coin's name marks it collected, which hides it in later scenes. The running total is
		// stored as a string under "gold".
		gs.addSuperVar(item.name, "1");
		
		int gold_no = gs.getGold() + 1;
		gs.addSuperVar("gold", gold_no.ToString());
	}
	
	/// <summary>
	/// A skip also restarts the hard-mode countdown and refills an empty hint state.
	/// </summary>
	public void forceMiniGameSkip() {
		if(_activeMiniGame != null) {
			_activeMiniGame.GetComponent<miniGameManager>().forceSkip();
			_timeToMoveDelay = MainConsts.TIME_TO_MOVE_HARD;
			restartHintTimer();
		}
	}
	
	public void hintExecuted() {
		_timeToMoveDelay = MainConsts.TIME_TO_MOVE_HARD;
	}
	
	public bool getIsZoomInBorder() {
		return _isZoomWithBorder;
	}
	
	/// <summary>
	/// Difficulty -1 and 0 give the easy limit, and so does any value outside 0 to 2, whereas the
	/// hint drain in Update treats such values as hard.
	/// </summary>
	public int getClickLimit() {
		int diff = gs.getDifficultyLevel();
		if(diff == 0 || diff == -1) return MainConsts.CLICK_LIMIT_EASY;
		else if(diff == 1) return MainConsts.CLICK_LIMIT_MEDIUM;
		else if(diff == 2) return MainConsts.CLICK_LIMIT_HARD;
		else return MainConsts.CLICK_LIMIT_EASY;
	}
	
	static MessageSystem.ButtonOKClicked bm;
}
