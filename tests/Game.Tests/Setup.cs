using System.Reflection;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts of the game as the Player makes them.</summary>
static class Fresh
{
	/// <summary>A first start: no saved preferences.</summary>
	public static void Engine()
	{
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
		Restart();
	}

	/// <summary>A restart of the Player: the saved preferences stay, everything else starts anew.</summary>
	public static void Restart()
	{
		EngineHost.Reset();
		foreach (var f in new[] { (typeof(GameState), "gameState"), (typeof(LoadingManager), "_instance"), (typeof(Diary), "theDiary"),
			(typeof(PaymentManager), "instance"), (typeof(MiniMap), "maps") })
			f.Item1.GetField(f.Item2, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(MiniMap).GetField("_firstInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Scenes.RegisterAll();
	}

	/// <summary>A restart of the Player with this game scene builder, then Continue from the main menu.</summary>
	public static void Continue(System.Action gameScene)
	{
		Restart();
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, gameScene);
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Run(1f);
		Ui.Click("Continue");
		EngineHost.Run(1f);
	}

	/// <summary>New game at a difficulty, as the menu starts it, in the Player's plain game scene.</summary>
	public static GameManager NewGame(int difficulty)
	{
		Engine();
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Step();
		GameState.getInstance().startNewGame(difficulty);
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Run(0.5f);
		return Object.FindObjectOfType<GameManager>();
	}

	/// <summary>A target that takes the given items, and changes nothing until the test says what.</summary>
	public static TargetItem Target(GameObject go, params string[] accept)
	{
		TargetItem t = go.AddComponent<TargetItem>();
		t.colliderActivate = t.colliderDeactivate = t.rendererActivate = t.rendererDeactivate = t.objectActivate = t.objectDeactivate = t.objectAnimate = t.soundSource = new GameObject[0];
		t.animationName = new string[0];
		t.acceptItems = accept;
		return t;
	}

	/// <summary>A touchable object at a world point, in a location (the start location if none).</summary>
	public static ItemInfo Item(string name, float x, float y, Transform location = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = location != null ? location : GameObject.Find("location00").transform;
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Collider>().size = new Vector3(40, 40, 1);
		go.AddComponent<Renderer>();
		return go.AddComponent<ItemInfo>();
	}
}

/// <summary>The screen as a player sees it: the frame's GUI draws.</summary>
static class Ui
{
	public static GuiDraw Find(string text)
	{
		return EngineHost.draws.FindLast(d => d.text == text);
	}

	/// <summary>Clicks the middle of the last draw with this text.</summary>
	public static void Click(string text)
	{
		Rect r = Find(text).rect;
		ClickAt(r.x + r.width / 2, r.y + r.height / 2);
	}

	/// <summary>Clicks a point given from the top-left corner, as the GUI draws.</summary>
	public static void ClickAt(float x, float y)
	{
		EngineHost.Click(x, Screen.height - y);
		EngineHost.Step();
	}

	/// <summary>Clicks where the main camera shows a world point.</summary>
	public static void ClickWorld(Vector3 p)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(p);
		EngineHost.Click(s.x, s.y);
		EngineHost.Step();
	}
}
