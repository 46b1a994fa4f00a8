/*
 * Keeps the game's persistent state in one lazily created instance: inventory, open locations,
 * late delegates, special texts, an encrypted block of named values, difficulty and map, and the
 * current scene and location. Each change writes through to SaveManager keys at once, and the load
 * methods rebuild the in-memory lists from those keys. The constructor creates only the inventory
 * collections. The open-location, late-delegate and super-var collections exist only after
 * LoadGame or loadSuperVars, so those must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameState {
	GameState() {
		_inventoryItems = new ArrayList();
		_inventoryMultiCount = new Dictionary<string, int>();
		_inventoryIterator = 0;
		isLoaded = false;
		
		
	}
	
	/// <summary>
	/// _inventoryItems holds one sprite per distinct id, and _inventoryMultiCount holds how many
	/// copies each id has. The id is the multiID when one is given, otherwise the sprite name.
	/// </summary>
	ArrayList _inventoryItems;
	Dictionary<string, int> _inventoryMultiCount;
	int _inventoryIterator;
	
	private static GameState gameState = null;
	
	public static GameState getInstance() {
		if (gameState == null)
			gameState = new GameState();
		return gameState;
	}
	
	/// <summary>
	/// Adding two sprites with the same multiID stores only the first sprite and raises that id's
	/// count to 2, and then the whole inventory is saved again.
	/// </summary>
	public void addInventoryItem(Sprite spr, string multiID) {
		string id = spr.name;
		if (multiID != null && multiID != string.Empty)
			id = multiID;
		if (!_inventoryMultiCount.ContainsKey(id)) {
			_inventoryItems.Add(spr);
			_inventoryMultiCount.Add(id, 1);
		}
		else {
			_inventoryMultiCount[id] = _inventoryMultiCount[id] + 1;
		}
		saveInventoryItems();
	}
	
	public Sprite getFirstItem() {
		_inventoryIterator = 0;
		return getNextItem();
	}
	
	/// <summary>
	/// Returns the sprite at the cursor and advances it, or returns null once the list is
	/// exhausted; getFirstItem rewinds the cursor first.
	/// </summary>
	public Sprite getNextItem() {
		if (_inventoryItems.Count > _inventoryIterator)
			return (Sprite)_inventoryItems[_inventoryIterator++];
		else
			return null;
	}
	
	public int getItemCount() {
		return _inventoryItems.Count;
	}
	
	/// <summary>
	/// Removes the sprite and its whole count entry, so all copies go at once; storage is rewritten
	/// and the cursor reset even when the sprite was absent.
	/// </summary>
	public void removeInventoryItem(Sprite item) {
		if (_inventoryItems.Contains(item)) {
			_inventoryItems.Remove(item);
			if (_inventoryMultiCount.ContainsKey(item.name))
				_inventoryMultiCount.Remove(item.name);
		}
		saveInventoryItems();
		_inventoryIterator = 0;
	}
	
	public void removeInventoryItem(string name) {
		Sprite toDelete = null;
		for (int i = 0; i < _inventoryItems.Count; i++) {
			if (((Sprite)_inventoryItems[i]).name == name)
				toDelete = (Sprite)_inventoryItems[i];
		}
		if (toDelete != null) {
			removeInventoryItem(toDelete);
			if (_inventoryMultiCount.ContainsKey(toDelete.name))
				_inventoryMultiCount.Remove(toDelete.name);
		}
	}
	
	/// <summary>
	/// Slots from item0 onward hold each distinct sprite name first, then one extra slot per
	/// further copy, up to MAX_INV, and all remaining slots are deleted. With sprites key and coin,
	/// and coin counted 3, the slots are key, coin, coin, coin.
	/// </summary>
	void saveInventoryItems() {
		int i = 0;
		for ( ; i < _inventoryItems.Count && i < MainConsts.MAX_INV; i++) {
			SaveManager.setStringKey("item"+i, ((Sprite)_inventoryItems[i]).name);
			MainConsts.DebugLog("saving item  "+i+": "+((Sprite)_inventoryItems[i]).name);
		}
		
		foreach (string key in _inventoryMultiCount.Keys) {
			if (_inventoryMultiCount[key]>1) {
				for (int j = 0; j < _inventoryMultiCount[key]-1; j++) {
					if (i >= MainConsts.MAX_INV)
						break;
					SaveManager.setStringKey("item"+i, key);
					MainConsts.DebugLog("saving item  "+i+": "+key);
					i++;
				}
			}
		}
		for ( ; i < MainConsts.MAX_INV; i++)
			SaveManager.deleteKey("item"+i);	
	}
	
	public int getSpriteCount(string name) {
		if (!_inventoryMultiCount.ContainsKey(name))
			return 0;
		return _inventoryMultiCount[name];
	}
	
	public bool containsItem(string name) {
		for (int i = 0; i < _inventoryItems.Count; i++) {
			if (((Sprite)_inventoryItems[i]).name == name)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each kind is stored as a count under Kind plus Saved and as indexed title and content pairs;
	/// a title repeated in storage makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, string> getSpecialTexts(string Kind) {
		Dictionary<string, string> ret = new Dictionary<string, string>();
		
		int len = SaveManager.getIntKey(Kind+"Saved");
		for (int i = 0; i < len; i++) {
			ret.Add(SaveManager.getStringKey(Kind+"_text_title"+ i), SaveManager.getStringKey(Kind+"_text_cnt"+i));
		}
		return ret;
	} 
	
	/// <summary>
	/// Returns the title at the last index, or an empty string when the count is 0.
	/// </summary>
	public string getLastSavedSpecialTextId(string Kind) {
		string ret = string.Empty;
		int len = SaveManager.getIntKey(Kind+"Saved");
		for (int i = 0; i < len; i++) {
			ret = SaveManager.getStringKey(Kind+"_text_title"+ i);
		}
		return ret;
	}
	
	/// <summary>
	/// Pairs past the new count stay in storage but are never read, since readers stop at the
	/// count.
	/// </summary>
	public void setSpecialTexts(string Kind, Dictionary<string, string> Texts) {
		SaveManager.setIntKey(Kind+"Saved", Texts.Keys.Count);
		int i = 0;
		foreach (string key in Texts.Keys) {
			SaveManager.setStringKey(Kind+"_text_title"+i, key);
			SaveManager.setStringKey(Kind+"_text_cnt"+i, Texts[key]);
			i++;
		}
	}
	
	/// <summary>
	/// Zeroing the counts hides the obj, info and note texts without deleting their pairs.
	/// </summary>
	public void resetSpecialTexts() {
		SaveManager.setIntKey("objSaved", 0);
		SaveManager.setIntKey("infoSaved", 0);
		SaveManager.setIntKey("noteSaved", 0);
		Diary.reset();
	}
	
	ArrayList _openLocations;
	public void addOpenLocation(string ol) {
		bool fnd = false;
		for (int i = 0; i < _openLocations.Count && ! fnd; i++) {
			if ((string)_openLocations[i] == ol)
				fnd = true;
		}
		if (!fnd) {
			_openLocations.Add(ol);
			saveOpenLocations();
		}
	}
	
	public string getOpenLocation(int index) {
		if (index >= 0 && index < _openLocations.Count)
			return (string)_openLocations[index];
		return null;
	}
	
	public int getOpenLocationsCount() {
		return _openLocations.Count;
	}
	
	void saveOpenLocations() {
		// Keys are deleted up to the old count before writing, so a shorter list leaves no stale
		// entries.
		int totalLen = SaveManager.getIntKey("openlocationscount");
		for (int i = 0; i < totalLen; i++)
			SaveManager.deleteKey("openlocation"+i);
		
		SaveManager.setIntKey("openlocationscount", _openLocations.Count);
		for (int i = 0; i < _openLocations.Count; i++)
			SaveManager.setStringKey("openlocation"+i , (string)_openLocations[i]);
	}
	
	void loadOpenLocations() {
		_openLocations = new ArrayList();
		int totalLen = SaveManager.getIntKey("openlocationscount");
		for (int i = 0; i < totalLen; i++) {
			if (SaveManager.containsKey("openlocation"+i))
				_openLocations.Add(SaveManager.getStringKey("openlocation"+i));
		}
	}
	
	ArrayList _lateDelegates;
	public void addLateDelegate(string ol) {
		bool fnd = false;
		for (int i = 0; i < _lateDelegates.Count && ! fnd; i++) {
			if ((string)_lateDelegates[i] == ol)
				fnd = true;
		}
		if (!fnd) {
			_lateDelegates.Add(ol);
			saveLateDelegates();
		}
	}
	
	/// <summary>
	/// Looks at the oldest entry without removing it, so the caller must call removeLateDelegate to
	/// move on.
	/// </summary>
	public string getNextLateDelegate() {
		if (_lateDelegates.Count == 0)
			return null;
		return (string)_lateDelegates[0];
	}
	
	public void removeLateDelegate(string ld) {
		if (_lateDelegates.Contains(ld))
			_lateDelegates.Remove(ld);
		saveLateDelegates();
	}
	
	void saveLateDelegates() {
		int totalLen = SaveManager.getIntKey("LateDelegatescount");
		for (int i = 0; i < totalLen; i++)
			SaveManager.deleteKey("LateDelegates"+i);
		
		SaveManager.setIntKey("LateDelegatescount", _lateDelegates.Count);
		for (int i = 0; i < _lateDelegates.Count; i++)
			SaveManager.setStringKey("LateDelegates"+i , (string)_lateDelegates[i]);
	}
	
	void loadLateDelegates() {
		_lateDelegates = new ArrayList();
		int totalLen = SaveManager.getIntKey("LateDelegatescount");
		for (int i = 0; i < totalLen; i++) {
			if (SaveManager.containsKey("LateDelegates"+i))
				_lateDelegates.Add(SaveManager.getStringKey("LateDelegates"+i));
		}
	}
	
	public void addSuperVar(string svName, string svValue) {
		if (! _superVars.ContainsKey(svName))
			_superVars.Add(svName, svValue);
		else
			_superVars[svName] = svValue;
		saveSuperVars();
	}
	
	public string getSuperVar(string key) {
		if (_superVars.ContainsKey(key))
			return _superVars[key];
		return null;
	}
	
	/// <summary>
	/// Acts as the whitelist for loadSuperVars, so names not listed here are dropped when the saved
	/// block is read.
	/// </summary>
	ArrayList getSuperVarsNames() {
		ArrayList ret = new ArrayList();
		ret.AddRange(BonusItemsScene.getBonusVarsNames());
		ret.AddRange(BonusItemsScene.getGoldVarsNames());
		ret.Add("gold");
		ret.Add("diff_easy");
		ret.Add("diff_hard");
		ret.Add("free_hints");
		ret.Add("map_actions");
		ret.Add("show_tutorial");
		ret.Add("mainCSshowed");
		ret.Add("gold_guid");
		ret.Add("paywall");
		return ret;
	}
	
	public int getBonusCount() {
		int ret = 0;
		ArrayList names = BonusItemsScene.getBonusVarsNames();
		for (int i = 0; i < names.Count; i++)
			if (_superVars.ContainsKey((string)names[i]))
				ret++;
		return ret;
	}

	Dictionary<string, string> _superVars;
	
	public void loadSuperVars() {
		_superVars = new Dictionary<string, string>();
		// The block under __c1 decrypts to name=value pairs separated by semicolons. With
		// gold=120;paywall=1; the trailing empty field is skipped, as is any field without exactly
		// one equals sign or with an unlisted name.
		if (SaveManager.containsKey ("__c1") && SaveManager.getStringKey ("__c1") != string.Empty) {
			ArrayList vnames = getSuperVarsNames();
			string superStr = SaveManager.getStringKey("__c1");
			string decrypted = CryptHelper.DecryptFromBase64(superStr);
			string[] fields = decrypted.Split(';');
			for (int i = 0; i < fields.Length; i++) {
				string[] keyval = fields[i].Split('=');
				if (keyval.Length == 2 &&  vnames.Contains(keyval[0]))
					_superVars.Add(keyval[0], keyval[1]);	
			}
		}
	}
	
	void saveSuperVars() {
		StringBuilder tmp = new StringBuilder();
		foreach (string key in _superVars.Keys) {
			// Values containing a semicolon or an equals sign would not survive the split in
			// loadSuperVars.
			tmp.Append(key+"="+_superVars[key]+";");
		}
		SaveManager.setStringKey ("__c1", CryptHelper.EncryptToBase64(tmp.ToString()));
	}
	
	public int getGold() {
		int gold = 0;
		if (GameState.getInstance().getSuperVar("gold") != null) {
			try {
				gold = int.Parse(GameState.getInstance().getSuperVar("gold"));
			}
			catch (Exception) {
			    gold = 0;
			}
		}
		// Unparsable values give 0, and so do values outside the 0 to 10000 range, so 10001 reads
		// as 0.
		if (gold < 0 || gold > 10000)
			gold = 0;
		return gold;
	}
	
	public bool getPaywallDisabled() {
		if (GameState.getInstance().getSuperVar("paywall") == null)
			return false;
		return int.Parse(GameState.getInstance().getSuperVar("paywall")) == 1;
	}
	
	string _enabledMap;
	int _difficultyLevel; //-1 - debug, 0 easy, 1 medium, 2 hard
	
	public void setEnabledMap(string map) {
		_enabledMap = map;
		saveOtherInfo();
	}
	
	public string getEnabledMap() {
		return _enabledMap;
	}
	
	public int getDifficultyLevel() {
		return _difficultyLevel;
	}
	
	/// <summary>
	/// Any value other than -1, 0 or 1 gets the hard name.
	/// </summary>
	public string getDifficultyLevelName(int dl) {
		if (dl == -1) return "debug";
		if (dl ==  0) return AndroidStringsReader.GetString("general_diff_easy");
		if (dl ==  1) return AndroidStringsReader.GetString("general_diff_medium");
		return AndroidStringsReader.GetString("general_diff_hard");
	}
	
	public string getDifficultyID(int dl) {
		if (dl == 0) return "easy";
		if (dl == 2) return "hard";
		return "normal";
	}
	
	public void setDifficultyLevel(int dl) {
		// Values outside -1 to 2 fall back to -1, so 3 becomes debug.
		if (dl <-1 || dl > 2)
			dl = -1;
		_difficultyLevel = dl;
		saveOtherInfo();
	}
	
	void loadOtherInfo() {
		_difficultyLevel = SaveManager.getIntKey("difficultylevel");
		_enabledMap = SaveManager.getStringKey("enabledmap");
	}
	
	void saveOtherInfo() {
		SaveManager.setIntKey("difficultylevel", _difficultyLevel);
		SaveManager.setStringKey("enabledmap", _enabledMap);
	}
	
	string _sceneNumber;
	string _location;
	bool _gameInitialized;
	
	public string getSceneNumber() {
		return _sceneNumber;
	}
	
	/// <summary>
	/// The scene is taken from the currently loaded level, and both keys are written before
	/// SaveGame flushes them.
	/// </summary>
	public void setLocation(GameManager gm, string loc) {
		_location = loc;
		_sceneNumber = Application.loadedLevelName;
		SaveManager.setStringKey("location", loc);
		SaveManager.setStringKey("scene", _sceneNumber);
		SaveGame(gm);
		MainConsts.DebugLog("setting location "+SaveManager.getStringKey("location"));
	}
	
	public void setSceneAndLocation(GameManager gm, string scene, string loc) {
		_location = loc;
		_sceneNumber = scene;
		SaveManager.setStringKey("location", loc);
		SaveManager.setStringKey("scene", _sceneNumber);
		SaveGame(gm);
		MainConsts.DebugLog("setting location"+SaveManager.getStringKey("location"));
	}
	
	
	public void SaveGame(GameManager gm) {
		SaveManager.SaveGame();
	}
	
	/// <summary>
	/// Wipes all stored keys except a rewritten location, and clears inventory and open locations
	/// in memory; late delegates, super vars and the scene stay in memory.
	/// </summary>
	public void enterPONR() {
		SaveManager.deleteAll();
		SaveManager.setStringKey("location", _location);
		_inventoryItems.Clear();
		_inventoryMultiCount.Clear();
		_openLocations.Clear();
		_inventoryIterator = 0;
	}
	
	public bool getGameInitialized() {
		return _gameInitialized;
	}
	
	public void initializeGame() {
		_gameInitialized = true;
		SaveManager.setIntKey("initialized", 1);
		SaveManager.SaveGame();
	}
	
	public void LoadGame(GameManager gm = null) {
		// Without a saved game the inventory and difficulty are not loaded and the scene falls
		// back to SCENE_GRANDPA_HOUSE_S; super vars are loaded in both cases.
		if (SaveManager.isSavedGame()) {
			_sceneNumber = SaveManager.getStringKey("scene");
			_gameInitialized = (SaveManager.getIntKey("initialized") == 1);
			loadInventory();
			loadOpenLocations();
			loadLateDelegates();
			loadOtherInfo();
		}
		else {// new game
			_sceneNumber = MainConsts.SCENE_GRANDPA_HOUSE_S;
			_gameInitialized = false;
			loadOpenLocations();
			loadLateDelegates();
		}
		
		loadSuperVars();
		
		// With a GameManager the level loads directly; without one, setScene saves the scene and
		// loads it only if it differs from the current level.
		if (gm != null)
			Application.LoadLevel(_sceneNumber);
		else
			setScene(gm, _sceneNumber);
		
		isLoaded = true;
	}
	
	public bool isLoaded;
	
	public void onGameManagerLoaded(GameManager gm) {
	
		string loc = SaveManager.getStringKey("location");
		GameObject go = GameObject.Find(loc);
		// Falls back to the manager's start location when the saved name matches no active object.
		if (go == null)
			go =	gm.startLocation;
		gm.goToLocation(go, false, null);
	}
	
	public void setScene(GameManager gm, string scNum) {
		_sceneNumber = scNum;
		SaveManager.setStringKey("scene", _sceneNumber);
		SaveManager.SaveGame();
		// Loading starts only when the scene differs, and changeLevel is called on the manager
		// first when one is given.
		if (Application.loadedLevelName != _sceneNumber) {
			if (gm != null)
				gm.changeLevel(_sceneNumber);
			LoadingManager.getInstance().tryToLoadScene(_sceneNumber);
		}
		MainConsts.DebugLog("setting scene"+SaveManager.getStringKey("scene"));
	}
	
	/// <summary>
	/// Each distinct slot name loads its sprite once from _Sprites in Resources, and repeats only
	/// raise its count. The final save compacts the slots, so coin in item0 and item2 becomes item0
	/// and item1, with item2 deleted.
	/// </summary>
	void loadInventory() {
		_inventoryMultiCount.Clear();
		_inventoryItems = new ArrayList();
		for (int i = 0; i < MainConsts.MAX_INV; i++) {
			if (SaveManager.containsKey("item"+i)) {				
				MainConsts.DebugLog("item load "+i+": "+SaveManager.getStringKey("item"+i));
				if (!_inventoryMultiCount.ContainsKey(SaveManager.getStringKey("item"+i))) {
					Sprite spr = Resources.Load<Sprite>("_Sprites"+ "/" + SaveManager.getStringKey("item"+i));
					_inventoryItems.Add(spr);
					_inventoryMultiCount.Add(SaveManager.getStringKey("item"+i), 1);
				}
				else {
					 _inventoryMultiCount[SaveManager.getStringKey("item"+i)] += 1;
				}
			}
		}
		saveInventoryItems();
	}
	
	public void startNewGame(int diffLevel) {
		SaveManager.Reset(MainConsts.SCENE_GRANDPA_HOUSE_S);
		// The in-memory super vars are written back right after the reset.
		saveSuperVars();
		_enabledMap = "";
		setDifficultyLevel(diffLevel);
		// Easy gets FREE_HINTS free hints and map actions on, and medium gets one free hint and
		// map actions off; other levels leave both values as they were.
		if (diffLevel == 0) {
			addSuperVar("free_hints", MainConsts.FREE_HINTS.ToString () );
			addSuperVar("map_actions", "1");
		}
		if (diffLevel == 1) {
			addSuperVar("free_hints", "1");
			addSuperVar("map_actions", "0");
		}
		isLoaded = false;
		resetSpecialTexts();
	}
	
	public void resetScene(GameManager gm) {
		// Resets storage to the current scene, rebuilds state through LoadGame without a manager,
		// then loads the level directly.
		SaveManager.Reset(_sceneNumber);
		isLoaded = false;
		resetSpecialTexts();
		LoadGame(null);
		Application.LoadLevel(_sceneNumber);
	}
	
	public void resetGame(GameManager gm) {
		// LoadGame without a manager goes through setScene, so the reloaded scene is loaded only
		// when it is not already the current level.
		SaveManager.Reset(MainConsts.SCENE_GRANDPA_HOUSE_S);
		isLoaded = false;
		LoadGame(null);
	}
}
