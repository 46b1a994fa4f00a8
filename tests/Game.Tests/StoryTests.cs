/*
 * Plays through first-chapter story scenes on the simulated engine host. Each test builds a game
 * scene by hand from a location component and named placeholder objects. It then moves time,
 * clicks world points or drags inventory items, and checks speech lines, colliders, renderers and
 * game state. Chapter registers the scene builder, loads it and stores the scene's GameManager in
 * the static gm that Speech and the tests read. Chapter, directly or through GrandpaDoor or
 * Basement, must therefore come first. Give puts a sprite-named item into the inventory, and Drag
 * carries it out again, so an item must be given before it is dragged.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The cat, the cutscenes and the first chapter's locations, with the objects their scenes hold.</summary>
public class StoryTests
{
	/// <summary>
	/// Set by Chapter. It keeps its value between tests, so it is only meaningful after a Chapter
	/// call in the same test.
	/// </summary>
	static GameManager gm;

	/// <summary>New game in the plain game scene whose start location is of type T, with the named objects in it.</summary>
	static GameObject Chapter<T>(string location, params string[] objects) where T : LocationInfo
	{
		// The builder registered next replaces how the grandpa-house scene is made, so the
		// LoadScene call below runs it.
		Fresh.NewGame(1);
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, () =>
		{
			Scenes.GameScene();
			// Renaming the stock location00 to plain frees that name for the tested location and
			// gives tests a second place to visit.
			GameObject.Find("location00").name = "plain";
			GameObject loc = Scenes.Location<T>(GameObject.Find("Scene").transform, location, 0);
			GameObject.Find("Scene").GetComponent<GameManager>().startLocation = loc;
			// Objects go in rows of nine, 100 units apart, starting at (-400, 300). For example,
			// the tenth (i = 9) lands at (-400, 200), so click targets never overlap.
			for (int i = 0; i < objects.Length; i++)
				Fresh.Item(objects[i], -400 + (i % 9) * 100, 300 - (i / 9) * 100, loc.transform);
		});
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		// Looked up after the load, so gm is the manager of the scene just built.
		gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		return GameObject.Find(location);
	}

	static T Add<T>(string name) where T : Component { return GameObject.Find(name).AddComponent<T>(); }

	static TargetItem Target(string name, params string[] accept) { return Fresh.Target(GameObject.Find(name), accept); }

	/// <summary>A blinking lamp with its light and bulb.</summary>
	static void Lamp(string name)
	{
		BlinkingLight lamp = Add<BlinkingLight>(name);
		GameObject light = new GameObject("light");
		light.transform.parent = lamp.transform;
		light.AddComponent<ItemInfo>();
		lamp.theLight = light.AddComponent<Light>();
		lamp.theBulb = lamp.gameObject;
	}

	static CatControl Cat(float x)
	{
		// The cat is the item named kotek under Scene. Its Animator is where tests read the
		// animation state.
		CatControl cat = Fresh.Item("kotek", x, 0, GameObject.Find("Scene").transform).gameObject.AddComponent<CatControl>();
		cat.gameObject.AddComponent<Animator>();
		return cat;
	}

	/// <summary>
	/// The sprite is loaded from _Sprites/ plus the item name. Drag then finds the inventory slot
	/// by that same name.
	/// </summary>
	internal static void Give(string item) { GameState.getInstance().addInventoryItem(Resources.Load<Sprite>("_Sprites/" + item), null); }

	/// <summary>Drags an inventory item onto a world point, through the inventory panel.</summary>
	internal static void Drag(string item, GameObject onto)
	{
		// The pointer hovers near the top-left corner for 0.1 s first, so the inventory panel's
		// slot is drawn and Ui.Find can locate it.
		EngineHost.MouseMove(40, Screen.height - 40);
		EngineHost.Run(0.1f);
		Rect slot = Ui.Find(item).rect;
		// GUI rects count y from the top, while mouse positions count from the bottom. For
		// example, a slot at y 10 with height 40 on a 600-high screen gives a mouse y of 600 - 10
		// - 20 = 570.
		EngineHost.MouseMove(slot.x + slot.width / 2, Screen.height - slot.y - slot.height / 2);
		EngineHost.Step();
		// Press, move and release each get their own frame, so the drag sees them as separate
		// events.
		EngineHost.MouseButton(0, true);
		EngineHost.Step();
		// WorldToScreenPoint yields bottom-origin pixels, which match the mouse coordinates.
		Vector3 s = Camera.main.WorldToScreenPoint(onto.transform.position);
		EngineHost.MouseMove(s.x, s.y);
		EngineHost.Step();
		EngineHost.MouseButton(0, false);
		EngineHost.Run(0.1f);
	}

	/// <summary>
	/// Reads the top line of the active speech through gm, so a chapter must be loaded.
	/// </summary>
	static string Speech() { return gm.getGUIManager().Speech.getActiveSpeechTop(); }

	[Fact]
	public void CatFollowsGoesToAPointAndCriesWhenTouched()
	{
		GameManager game = Fresh.NewGame(1);
		CatControl cat = Cat(0);
		GameObject mouse = Fresh.Item("mouse", 1, 0).gameObject;
		EngineHost.Step();
		bool caught = false, arrived = false;
		// A sitting cat stands up before it walks: the call back waits for the walk's end.
		cat.setAction(CatAction.idlesit);
		EngineHost.Run(1.2f);
		// One frame after the call the sitting cat has not arrived. It gets there within the next
		// 2.5 s.
		cat.gotoPoint(new Vector3(-0.5f, 0, 0), false, () => arrived = true);
		EngineHost.Step();
		Assert.False(arrived);
		EngineHost.Run(2.5f);
		Assert.True(arrived);
		arrived = false;
		cat.Follow(mouse, () => caught = true, false);
		EngineHost.Run(2f);
		Assert.True(caught);
		Assert.True(cat.isIdle());
		cat.gotoPoint(new Vector3(0, 0, 0), false, () => arrived = true);
		// From idle the walk starts at once, yet 1 s is still too short to come back from the
		// mouse to the origin.
		Assert.Equal(CatAction.walk, cat.getAction());
		EngineHost.Run(1f);
		Assert.False(arrived);
		EngineHost.Run(1.5f);
		Assert.True(arrived);
		Assert.Equal(new Vector3(0, 0, 0), cat.transform.position);

		// The cat is touched only after CAT_TOUCH seconds. A second touch right after the first
		// leaves A_idle in place, so close touches do not each make it cry.
		EngineHost.Run(MainConsts.CAT_TOUCH);
		Ui.ClickWorld(cat.transform.position);
		Assert.EndsWith("_cry", cat.GetComponent<Animator>().state);
		cat.GetComponent<Animator>().Play("A_idle");
		Ui.ClickWorld(cat.transform.position);
		Assert.Equal("A_idle", cat.GetComponent<Animator>().state);
	}

	[Fact]
	public void BlockingCutsceneHoldsClicksAndHidesTheHudAndASkippableOneSkips()
	{
		GameManager game = Fresh.NewGame(1);
		ItemInfo box = Fresh.Item("box", 100, 0);
		box.eventBehaviour = "discover";
		// The cutscene lives on a ResHolder under the manager, with its own animator, message
		// system and speech system.
		GameObject res = new GameObject("ResHolder");
		Scenes.AddResHolder(res);
		res.transform.parent = game.transform;
		Prescene00 intro = res.AddComponent<Prescene00>();
		res.AddComponent<Animator>();
		intro.msg = res.AddComponent<MessageSystem>();
		intro.speech = res.AddComponent<SpeechSystem>();
		EngineHost.Step();
		intro.StartCutScene();
		EngineHost.Step();
		// While the cutscene plays, the menu button is hidden and the mother's first line is
		// shown.
		Assert.Null(Ui.Find("menu_btn"));
		Assert.Equal(AndroidStringsReader.GetString("cs0p_mother1"), intro.speech.getActiveSpeechTop());
		// A discover box clicked during the cutscene stays active, because world clicks are held.
		Ui.ClickWorld(box.transform.position);
		Assert.True(box.gameObject.activeSelf);
		// Skipping disables the cutscene's animator.
		Ui.Click("Skip");
		Assert.False(res.GetComponent<Animator>().enabled);
	}

	[Fact]
	public void FirstLocationWelcomesWithDiaryEntriesAndTheCatChasingTheSquirrel()
	{
		Chapter<Location00>("location00", "JapaneseMaple", "Mimosa", "squirrelPrefab");
		Cat(-300);
		EngineHost.Run(0.5f);
		// Titles containing obj are checked as obj entries, the rest as info entries.
		foreach (string id in new[] { "txt_obj_title_1", "txt_info_title_1", "txt_info_title_3" })
			Assert.True(Diary.getInstance().HasTextWithTitle(id, id.Contains("obj") ? "obj" : "info"));
		Assert.True(GameState.getInstance().getGameInitialized());
		EngineHost.Run(MainConsts.S00_SQUIRREL_TIME);
		Assert.Equal(AndroidStringsReader.GetString("s00_cat"), Speech());
		// One speech time plus a second after the cat's line, the first tutorial line has replaced
		// it.
		EngineHost.Run(MainConsts.SPEECH_TIME + 1);
		Assert.Equal(AndroidStringsReader.GetString("s00_tut1"), Speech());
	}

	/// <summary>
	/// Builds location12 with its lamp, the ladder drop area and the locked door. The lamp area,
	/// door key and broken bulb start with colliders off, so only the ladder can open them up.
	/// </summary>
	internal static GameObject GrandpaDoor()
	{
		GameObject loc = Chapter<Location12>("location12", "tooHighBulbDropArea", "unpluggedEvent", "areaLamp", "itemKeyGrandpaDoor", "brokenBulbEvent",
			"GrandpaDoor", "DoorBulb2Bulb", "12gotoLocation20", "Point lightDoor1", "Point lightDoor2", "Bulb12");
		Lamp("Bulb12");
		Target("tooHighBulbDropArea", "itemDrabinka");
		Target("GrandpaDoor", "itemKeyGrandpaDoor");
		foreach (string off in new[] { "areaLamp", "itemKeyGrandpaDoor", "brokenBulbEvent" })
			GameObject.Find(off).GetComponent<Collider>().enabled = false;
		EngineHost.Run(0.5f);
		return loc;
	}

	[Fact]
	public void LadderReachesTheBulbAndTheDoorKeyIsRefusedWhileUnplugged()
	{
		GrandpaDoor();
		Give("itemDrabinka");
		Give("itemKeyGrandpaDoor");
		// The ladder enables the lamp area and the key, and is used up.
		Drag("itemDrabinka", GameObject.Find("tooHighBulbDropArea"));
		Assert.True(GameObject.Find("areaLamp").collider.enabled);
		Assert.True(GameObject.Find("itemKeyGrandpaDoor").collider.enabled);
		Assert.False(GameState.getInstance().containsItem("itemDrabinka"));
		// While the lamp is unplugged, the door key is refused with a speech line. The key stays
		// in the inventory and the door stays clickable.
		Drag("itemKeyGrandpaDoor", GameObject.Find("GrandpaDoor"));
		Assert.Equal(AndroidStringsReader.GetString("s12_grandpaunplugged"), Speech());
		Assert.True(GameState.getInstance().containsItem("itemKeyGrandpaDoor"));
		Assert.True(GameObject.Find("GrandpaDoor").collider.enabled);
	}

	[Fact]
	public void DemoEndsAtTheHouseDoor()
	{
		GrandpaDoor();
		// Going towards location20 shows the sponsor message instead.
		Ui.ClickWorld(GameObject.Find("12gotoLocation20").transform.position);
		Assert.Equal(AndroidStringsReader.GetString("general_sponsor"), gm.getGUIManager().Messages.getActiveMessage());
		// Opening the website evaluates window.open but leaves the player in the grandpa-house
		// scene.
		Ui.Click("Open website");
		Assert.Contains(EngineHost.externalEvals, s => s.StartsWith("window.open("));
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, GameState.getInstance().getSceneNumber());
		EngineHost.Step();
		// A second try, closed with Close, returns to the main menu within 1.5 s.
		Ui.ClickWorld(GameObject.Find("12gotoLocation20").transform.position);
		Ui.Click("Close");
		EngineHost.Run(1.5f);
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
	}

	[Fact]
	public void PictureCornersInOrderOpenTheWallAfterAWrongTryAndAVisitElsewhere()
	{
		GameObject room = Chapter<Location30>("location30", "Candle_Holder2_2arms_LIT", "Fire30", "Female Druid30", "Sphere30", "Sphere30Light",
			"CameraMirror", "firesOff", "druidSelector", "finalControl", "hiddenWall", "areaPicture",
			"LeftDownCornerPic", "LeftUpCornerPic", "RightDownCornerPic", "RightUpCornerPic");
		Add<Camera>("CameraMirror").enabled = false;
		Add<Light>("Sphere30Light");
		Add<AudioSource>("hiddenWall");
		string[] corners = { "LeftDownCornerPic", "LeftUpCornerPic", "RightDownCornerPic", "RightUpCornerPic" };
		// The corners carry order numbers 1 to 4 as their eventBehaviour.
		for (int i = 0; i < 4; i++)
			GameObject.Find(corners[i]).GetComponent<ItemInfo>().eventBehaviour = "" + (i + 1);
		EngineHost.Run(0.5f);
		// A corner, then something else: the try is over.
		Ui.ClickWorld(GameObject.Find("LeftUpCornerPic").transform.position);
		Ui.ClickWorld(GameObject.Find("druidSelector").transform.position);
		Assert.Equal(AndroidStringsReader.GetString("s30_picture_wrong"), Speech());
		EngineHost.Run(MainConsts.SPEECH_TIME + 0.1f);
		// The player leaves for plain and comes back before the real attempt.
		gm.goToLocation(GameObject.Find("plain"));
		gm.goToLocation(room);
		// Each digit minus '1' picks a corner. The clicks are LeftUp, RightDown, LeftDown, LeftUp,
		// RightUp, and this run ends with the wall's renderer off.
		foreach (char c in "23124")
			Ui.ClickWorld(GameObject.Find(corners[c - '1']).transform.position);
		Assert.False(GameObject.Find("hiddenWall").renderer.enabled);
	}

	[Fact]
	public void LightCountsOnlyWhenGivenToTheDruid()
	{
		Chapter<Location31>("location31", "lightCounter", "firesOff", "druidSelector", "finalControl", "Female Druid31", "areaGardenUp",
			"32gotoLocation34", "32gotoLocation34Disabled");
		ItemInfo counter = GameObject.Find("lightCounter").GetComponent<ItemInfo>();
		// The counter is kept as a number string in eventBehaviour, starting at "0".
		counter.eventBehaviour = "0";
		GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour = "31";
		Target("Female Druid31", "itemSphere1", "itemSphere2", "itemStaffOfLight");
		// Another target of the room that takes a sphere.
		Target("areaGardenUp", "itemSphere2");
		EngineHost.Run(0.5f);
		Give("itemSphere2");
		// A sphere dropped on another accepting target leaves the counter at "0".
		Drag("itemSphere2", GameObject.Find("areaGardenUp"));
		Assert.Equal("0", counter.eventBehaviour);
		Give("itemSphere2");
		// Given to the druid, the sphere is used up and the counter becomes "1".
		Drag("itemSphere2", GameObject.Find("Female Druid31"));
		Assert.False(GameState.getInstance().containsItem("itemSphere2"));
		Assert.Equal("1", counter.eventBehaviour);
	}

	static string[] BASEMENT = { "Padlock", "switchBoxWindowL", "switchBoxWindowR", "switchesGameEvent", "unpluggedEvent", "finallyPluggedEvent",
		"redBlinkingBulb", "Bulb13", "Bulb12", "spiderPosition", "spiderPrefabFloor", "spiderAnim", "switchBoxKeyFake", "switchBoxKeyCat",
		"meatBasement", "itemSwitchBoxKey", "yellowSpiderKillerPS", "yellowRepellentHere", "catGoMeat", "catGoSpiderFear",
		"LightMesh_Cone1", "LightMesh_Cone2", "offCandleholder", "offCandle", "CameraCandle", "Point light",
		"diodeGroup1", "diodeGroup2", "diodeGroup3", "diodeGroup4", "diodeGroup5" };

	/// <summary>The basement with its switch box and spider, and the switch box close-up location13a.</summary>
	static GameObject Basement()
	{
		// Every BASEMENT name is laid out as an item in location13.
		GameObject loc = Chapter<Location13>("location13", BASEMENT);
		foreach (string lamp in new[] { "redBlinkingBulb", "Bulb13", "Bulb12" }) Lamp(lamp);
		// Each of the five diode groups gets a green child and then a red one, so the green is
		// child 0.
		for (int i = 1; i <= 5; i++)
			foreach (string light in new[] { "green", "red" })
				new GameObject(light).transform.parent = GameObject.Find("diodeGroup" + i).transform;
		GameObject.Find("Point light").AddComponent<Light>();
		GameObject.Find("CameraCandle").AddComponent<Light>();
		GameObject.Find("yellowSpiderKillerPS").AddComponent<ParticleSystem>();
		GameObject.Find("spiderPrefabFloor").AddComponent<Animation>().AddClip("idle", 1);
		GameObject.Find("spiderAnim").transform.parent = GameObject.Find("spiderPrefabFloor").transform;
		loc.GetComponent<Location13>().spiderTemplate = new GameObject("spider");
		// The spider template starts inactive.
		loc.GetComponent<Location13>().spiderTemplate.SetActive(false);
		Target("Padlock", "itemSwitchBoxKey");
		Target("yellowRepellentHere", "itemSpiderKiller");
		GameObject.Find("finallyPluggedEvent").GetComponent<Collider>().enabled = false;
		// catGoSpiderFear sits on the cat's own start x of -300, and catGoMeat sits one unit away.
		GameObject.Find("catGoMeat").transform.position = new Vector3(-299, 0, 0);
		GameObject.Find("catGoSpiderFear").transform.position = new Vector3(-300, 0, 0);
		GameObject.Find("Scene").AddComponent<CatTakeKey13>();
		Cat(-300);
		// The switch box close-up, location13a, is placed at x 500.
		Scenes.Location(gm.transform, "location13a", 500);
		EngineHost.Run(0.5f);
		return loc;
	}

	[Fact]
	public void PadlockTakenOffOpensTheSwitchBox()
	{
		Basement();
		Give("itemSwitchBoxKey");
		Give("itemKeyGrandpaDoor");
		Drag("itemSwitchBoxKey", GameObject.Find("Padlock"));
		// After 3 s the padlock is gone, the switch box colliders are on and no late delegate is
		// left pending.
		EngineHost.Run(3f);
		Assert.Null(GameObject.Find("Padlock"));
		Assert.True(GameObject.Find("switchBoxWindowL").collider.enabled);
		Assert.True(GameObject.Find("switchesGameEvent").collider.enabled);
		Assert.Null(GameState.getInstance().getNextLateDelegate());
	}

	[Fact]
	public void RepellentStartsTheCatBringingTheKey()
	{
		Basement();
		Give("itemSpiderKiller");
		GameObject key = GameObject.Find("itemSwitchBoxKey");
		// The key is hidden first, so the cat bringing it is what makes it visible again.
		key.GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		Drag("itemSpiderKiller", GameObject.Find("yellowRepellentHere"));
		Assert.NotNull(gm.getActiveCutscene());
		Assert.Equal(AndroidStringsReader.GetString("s13_spiderdead"), Speech());
		Assert.True(GameObject.Find("yellowSpiderKillerPS").particleSystem.isPlaying);
		// The cat walks to the meat and eats, then brings the key.
		EngineHost.Run(MainConsts.SPEECH_TIME + 3);
		Assert.Equal(CatAction.eat, GameObject.Find("kotek").GetComponent<CatControl>().getAction());
		Assert.Equal(AndroidStringsReader.GetString("s13_spiderdead2"), Speech());
		EngineHost.Run(MainConsts.SPEECH_TIME + 4);
		Assert.Null(gm.getActiveCutscene());
		Assert.True(key.renderer.enabled && key.collider.enabled);
		// The cutscene ends in the close-up, and the fake key is marked off.
		Assert.Equal("location13a", gm.getCurrentLocation().name);
		Assert.Equal("off", GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().eventBehaviour);
	}

	[Fact]
	public void SwitchBoxSolvedBringsThePowerBack()
	{
		GameObject basement = Basement();
		// The switch box location sits at x 1000 and leads back to the basement. Its single switch
		// depends only on itself.
		GameObject box = Scenes.Location<Location13Switches>(gm.transform, "location13switches", 1000);
		box.GetComponent<Location13Switches>().locationBack = basement;
		SwitchesManager board = box.AddComponent<SwitchesManager>();
		board.switches = new[] { MiniGame.Piece(box, "switch0", 0, 0) };
		board.switches[0].AddComponent<SwitchItem>().signalDiode = MiniGame.Diode(box, "light0");
		board.switches[0].GetComponent<SwitchItem>().switchesDependncy = board.switches;
		Give("itemCandle");
		EngineHost.Step();
		gm.goToLocation(box);
		EngineHost.Step();
		Assert.False(GameObject.Find("unpluggedEvent").collider.enabled);
		// Clicking the one switch solves the board. That turns on the plugged event and the light,
		// uses the candle and returns to location13.
		MiniGame.Click(board.switches[0]);
		EngineHost.Step();
		Assert.True(GameObject.Find("finallyPluggedEvent").collider.enabled);
		Assert.True(GameObject.Find("Point light").light.enabled);
		Assert.False(GameState.getInstance().containsItem("itemCandle"));
		Assert.Equal("location13", gm.getCurrentLocation().name);
		// Child 0 of diodeGroup1 is the green diode created in Basement.
		Assert.True(GameObject.Find("diodeGroup1").transform.GetChild(0).gameObject.activeSelf);
		// The host recorded no errors during the whole run.
		Assert.Empty(EngineHost.errors);
	}
}
