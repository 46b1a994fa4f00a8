using UnityEngine;

/// <summary>
/// What the engine's scene files hold for the game's start: the objects of the boot scene, the main
/// menu, the paywall, the bonus gallery and one plain game scene used under every game scene name. No story content is built.
/// </summary>
public static class Scenes
{
	public const string BOOT = "boot";
	public static readonly string[] GAME_SCENES = {
		MainConsts.SCENE_GRANDPA_HOUSE_S, MainConsts.SCENE_GRANDPA_CORRIDOR_S, MainConsts.SCENE_GRANDPA_INSIDE_S,
		MainConsts.SCENE_DREAM_S, MainConsts.SCENE_SORCRESS_S, MainConsts.SCENE_ENGINE_FACTORY_S, MainConsts.SCENE_ZEPPELIN_S };

	// Blank placeholder art: the names the scripts look up, at sensible sizes.
	static readonly object[] TEXTURES = {
		"ramka_big", 1024, 768, "ramka_black", 1024, 768, "ramka_btn_small", 256, 96, "ramka_btn", 384, 128,
		"ramka_btn_big", 768, 256, "ramka_small_inv", 256, 256, "ramka_small_XL", 1024, 160, "LOGO2", 768, 384,
		"inventory_btn", 128, 128, "instr_btn", 128, 128, "hint_btn", 128, 128, "skip_btn", 128, 128,
		"menu_btn", 128, 128, "map_btn", 128, 128, "diary_icon", 128, 128, "diary_icon2", 128, 128,
		"inventory_a", 256, 640, "licznik_01_00", 32, 128, "licznik_01_01", 32, 128, "licznik_01_02", 32, 128,
		"licznik_01_03", 32, 128, "licznik_01_04", 32, 128, "border", 64, 64, "arrow", 96, 96, "hintGear", 128, 128,
		"cursorPointer", 32, 32, "cursorHand", 32, 32, "cursorMagnifier", 32, 32, "cursorWalk", 32, 32,
		"map01", 1024, 768, "map01a", 1024, 768, "map02", 1024, 768, "green_circle", 32, 32, "blue_circle", 32, 32,
		"exclamation", 32, 32, "diary1", 1024, 768, "diary2", 1024, 768, "diary3", 1024, 768, "cardBack", 128, 192,
		"blackness", 64, 64 };

	public static void RegisterAll()
	{
		EngineHost.RegisterScene(BOOT, Boot);
		EngineHost.RegisterScene(MainConsts.SCENE_MAIN_MENU_S, MainMenu, 1f);
		EngineHost.RegisterScene(MainConsts.SCENE_PAYWALL, PayWall, 1f);
		EngineHost.RegisterScene(MainConsts.SCENE_BONUSES_S, BonusItems, 1f);
		foreach (string scene in GAME_SCENES)
			EngineHost.RegisterScene(scene, GameScene, 1f);
	}

	public static ResHolder AddResHolder(GameObject go)
	{
		ResHolder res = go.AddComponent<ResHolder>();
		res.textures = new Texture2D[TEXTURES.Length / 3];
		for (int i = 0; i < res.textures.Length; i++)
		{
			res.textures[i] = new Texture2D((int)TEXTURES[i * 3 + 1], (int)TEXTURES[i * 3 + 2]);
			res.textures[i].name = (string)TEXTURES[i * 3];
		}
		res.audioClips = new AudioClip[] { new AudioClip() };
		res.audioClips[0].name = "bip_1";
		return res;
	}

	// Every scene holds a SaveManager first, so the save keys carry the save name from the start.
	static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.AddComponent<SaveManager>();
		return root;
	}

	static GameObject MainCamera(Transform parent)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.parent = parent;
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		return cam;
	}

	public static void Boot()
	{
		Root("Logo").AddComponent<LogoScene>();
	}

	public static void MainMenu()
	{
		GameObject root = Root("MainMenu");
		GUIMainMenu menu = root.AddComponent<GUIMainMenu>();
		menu.rsHolder = AddResHolder(root);
		menu.Messages = root.AddComponent<MessageSystem>();
		menu.Speech = root.AddComponent<SpeechSystem>();
		MainCamera(null);
	}

	public static void PayWall()
	{
		GameObject root = Root("PayWall");
		GUIPayWall payWall = root.AddComponent<GUIPayWall>();
		payWall.rsHolder = AddResHolder(root);
		payWall.Messages = root.AddComponent<MessageSystem>();
		payWall.Speech = root.AddComponent<SpeechSystem>();
		MainCamera(null);
	}

	/// <summary>
	/// The bonus gallery: a slot for each chapter, A, B and the special page's Super, each with its
	/// question mark, the bonuses that may stand in them, the arrows and the title.
	/// </summary>
	public static void BonusItems()
	{
		GameObject root = Root("Bonuses");
		BonusItemsScene gallery = root.AddComponent<BonusItemsScene>();
		gallery.Messages = root.AddComponent<MessageSystem>();
		AddResHolder(new GameObject("ResHolderBonus"));
		MainCamera(null);
		gallery.theText = Touchable("title", new Vector3(0, 250, 0)).AddComponent<TextMesh>();
		string[] slots = { "1", "2", "3", "4", "5", "A", "B", "Super" };
		gallery.mainAwards = new GameObject[slots.Length];
		System.Collections.Generic.List<GameObject> bonuses = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < slots.Length; i++)
		{
			Vector3 at = new Vector3(-350 + i * 100, 0, 0);
			gallery.mainAwards[i] = new GameObject(slots[i]);
			gallery.mainAwards[i].transform.position = at;
			gallery.mainAwards[i].AddComponent<Animator>().enabled = false;
			Touchable("QuestionMark", at).transform.parent = gallery.mainAwards[i].transform;
			foreach (string diff in slots[i] == "Super" ? new[] { "super" } : new[] { "easy", "normal", "hard" })
			{
				GameObject bonus = Touchable(diff == "super" ? "bonus_super" : "bonus_" + diff + "_" + slots[i], at);
				bonus.tag = "bonus_item";
				bonuses.Add(bonus);
			}
		}
		gallery.mainBonuses = bonuses.ToArray();
		gallery.leftArrow = Touchable("leftArrow", new Vector3(-450, -250, 0));
		gallery.rightArrow = Touchable("rightArrow", new Vector3(450, -250, 0));
		gallery.backArrow = Touchable("backArrow", new Vector3(-450, 300, 0));
	}

	// A plain object that is seen and takes clicks.
	static GameObject Touchable(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<Collider>().size = new Vector3(80, 80, 1);
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>The plain game scene: the root with the managers and the HUD, the camera and one start location.</summary>
	public static void GameScene()
	{
		GameObject root = Root("Scene");
		// MessageSystem's Update runs first, as its comment asks of the engine's script order.
		MessageSystem messages = root.AddComponent<MessageSystem>();
		GameManager gm = root.AddComponent<GameManager>();
		GUIManager gui = root.AddComponent<GUIManager>();
		gui.rsHolder = AddResHolder(root);
		gui.Messages = messages;
		gui.AnimatedMessages = root.AddComponent<AnimatedMessage>();
		gui.diaryPage = root.AddComponent<DiaryPage>();
		gui.Speech = root.AddComponent<SpeechSystem>();
		gui.hintEffect = root.AddComponent<GUIHintEffect>();
		root.AddComponent<AudioSource>();

		GameObject cam = MainCamera(root.transform);
		cam.AddComponent<CameraController>();
		cam.AddComponent<InputController>();

		gm.startLocation = Location(root.transform, "location00", 0);
	}

	/// <summary>A location with its "camera" child, the view from x along +z.</summary>
	public static GameObject Location(Transform root, string name, float x)
	{
		return Location<LocationInfo>(root, name, x);
	}

	public static GameObject Location<T>(Transform root, string name, float x) where T : LocationInfo
	{
		GameObject location = new GameObject(name);
		location.transform.parent = root;
		location.AddComponent<T>();
		GameObject view = new GameObject("camera");
		view.transform.parent = location.transform;
		view.transform.position = new Vector3(x, 0, -10);
		view.AddComponent<Camera>().enabled = false;
		return location;
	}
}
