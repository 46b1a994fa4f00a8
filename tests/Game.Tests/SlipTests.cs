/*
 * Builds a fresh game or scene and drives one engine path through EngineHost steps. The paths
 * covered are the hard-mode timer with game over, location moves and chained camera callbacks,
 * clip cycling and delayed target activation, the first load of the game scene, frame proportions
 * and coin placement.
 */
using UnityEngine;
using Xunit;

/// <summary>Plain slips that gave wrong results, each shown through the part it broke.</summary>
public class SlipTests
{
	[Fact]
	public void HardModeTimerPausesForABlockingMiniGameAndGameOverCanBeClosed()
	{
		// Difficulty 2 is the hard mode with the move timer.
		GameManager gm = Fresh.NewGame(2);
		GameObject game = new GameObject("keypad");
		game.transform.parent = gm.transform;
		game.AddComponent<miniGameManager>();
		gm.startMiniGame(game);
		// While a mini-game runs, the timer is paused: past its limit there are no errors and no
		// message.
		EngineHost.Run(MainConsts.TIME_TO_MOVE_HARD + 1);
		Assert.Empty(EngineHost.errors);
		Assert.Null(gm.getGUIManager().Messages.getActiveMessage());

		gm.endMiniGame();
		EngineHost.Run(MainConsts.TIME_TO_MOVE_HARD);
		// Once the mini-game has ended, the timer runs out and shows game over.
		Assert.Equal(AndroidStringsReader.GetString("general_gameovertime"), gm.getGUIManager().Messages.getActiveMessage());
		Ui.Click("Close");
		EngineHost.Step();
		// Game over starts the game again at the same difficulty.
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
		// Closing game over reloads the game scene with a new GameManager and keeps difficulty 2.
		Assert.NotSame(gm, Object.FindObjectOfType<GameManager>());
		Assert.Equal(2, GameState.getInstance().getDifficultyLevel());
	}

	[Fact]
	public void MovingToALocationAlongAnObjectWithoutSlowRotationFinishes()
	{
		GameManager gm = Fresh.NewGame(1);
		GameObject hall = Scenes.Location(gm.transform, "location01", 500);
		ItemInfo stairs = Fresh.Item("stairs", 50, 50);
		EngineHost.Step();
		// As the scene's first frame leaves every location.
		hall.GetComponent<LocationInfo>().onDeactivate();
		// false asks for no slow rotation; the move along the stairs must finish at once.
		gm.goToLocation(hall, false, stairs.gameObject);
		Assert.True(hall.GetComponent<LocationInfo>().isActivated());
		gm.goToLocation(GameObject.Find("location00"));
		Assert.Equal("location00", gm.getCurrentLocation().name);
	}

	[Fact]
	public void SlowCameraMovesCallBackWhereTheCameraStandsAndWhenChained()
	{
		GameManager gm = Fresh.NewGame(1);
		GameObject hall = Scenes.Location(gm.transform, "location01", 500);
		// The object to follow stands where the camera is.
		ItemInfo mirror = Fresh.Item("mirror", 0, 0);
		// The object to follow stands exactly where the camera already is.
		mirror.transform.position = Camera.main.transform.position;
		EngineHost.Step();
		hall.GetComponent<LocationInfo>().onDeactivate();
		gm.goToLocation(hall, true, mirror.gameObject);
		EngineHost.Run(0.5f);
		Assert.True(hall.GetComponent<LocationInfo>().isActivated());

		// A move's callback that starts another move with a callback of its own.
		CameraController cam = Camera.main.GetComponent<CameraController>();
		bool done = false;
		cam.controlCamera(GameObject.Find("location00").transform.Find("camera"), 60, true,
			() => cam.controlCamera(hall.transform.Find("camera"), 60, true, () => done = true));
		EngineHost.Run(5f);
		Assert.True(done);
	}

	[Fact]
	public void SwitchablePlaysTheClipAfterTheLastOneThenStartsOver()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo lever = Fresh.Item("lever", 0, 0);
		lever.eventBehaviour = "switchable";
		Animation anim = lever.gameObject.AddComponent<Animation>();
		anim.AddClip("up", 0.1f);
		anim.AddClip("middle", 0.1f);
		anim.AddClip("down", 0.1f);
		EngineHost.Step();
		// The clips play in order, and after the last one the cycle starts over at "up".
		foreach (string clip in new[] { "up", "middle", "down", "up" })
		{
			gm.eventHit(lever.gameObject);
			Assert.Equal(clip, lever.lastClipPlayed());
			// The wait outlasts the 0.1 s clip.
			EngineHost.Run(0.2f);
		}
	}

	[Fact]
	public void TargetActivatesOnceAfterItsLastAnimation()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo door = Fresh.Item("door", 0, 0), wing1 = Fresh.Item("wing1", 100, 0), wing2 = Fresh.Item("wing2", -100, 0), hole = Fresh.Item("hole", 0, 100);
		wing1.gameObject.AddComponent<Animation>().AddClip("open", 0.2f);
		wing2.gameObject.AddComponent<Animation>().AddClip("open", 0.5f);
		hole.setActive(false);
		TargetItem target = Fresh.Target(door.gameObject);
		target.objectAnimate = new[] { wing1.gameObject, wing2.gameObject };
		target.animationName = new[] { "open", "open" };
		target.objectActivate = new[] { hole.gameObject };
		target.activationSpeech = "s12_grandpaclosed";
		EngineHost.Step();
		gm.eventHit(door.gameObject);
		EngineHost.Run(0.3f);
		// At 0.3 s only the 0.2 s clip has finished, so the hole stays hidden.
		Assert.False(hole.gameObject.activeSelf);
		EngineHost.Run(0.4f);
		// At 0.7 s the 0.5 s clip has also finished, and the hole is activated.
		Assert.True(hole.gameObject.activeSelf);
		// No late delegate is left pending after the activation.
		Assert.Null(gm.getState().getNextLateDelegate());
	}

	[Fact]
	public void GameSceneStartedWithoutASaveGoesToItsStartLocation()
	{
		Fresh.Engine();
		// Fresh.Engine leaves no save, so the scene must start at its own start location without
		// errors.
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Run(0.5f);
		Assert.Empty(EngineHost.errors);
		Assert.Equal("location00", Object.FindObjectOfType<GameManager>().getCurrentLocation().name);
	}

	[Fact]
	public void FramesKeepTheirTexturesAspect()
	{
		GameManager gm = Fresh.NewGame(1);
		Rect msg = gm.getGUIManager().Messages.theRect();
		// Width over height must match 1024 / 768 to two decimals.
		Assert.Equal(1024f / 768f, msg.width / msg.height, 2);

		gm.setMiniMapEnabled(MainConsts.MAP_GRANDPA_HOUSE);
		EngineHost.Step();
		Ui.Click("map_btn");
		Rect map = Ui.Find("map01").rect;
		Assert.Equal(1024f / 768f, map.width / map.height, 2);

		GameObject res = new GameObject("ResHolder");
		Scenes.AddResHolder(res);
		SilentMovieBlackFrame frame = res.AddComponent<SilentMovieBlackFrame>();
		frame.initMessageSystem(null);
		frame.showMessage("...", null);
		frame.drawGUI();
		Rect black = Ui.Find("...").rect;
		Assert.Equal(1024f / 768f, black.width / black.height, 2);
	}

	[Fact]
	public void EveryCoinOfTheDifficultyIsPlacedUntilCollected()
	{
		Fresh.NewGame(1);
		string last = "coin_normal_" + MainConsts.COIN_CHAPTER_COUNT;
		// coin_normal_1 is marked collected, while the last coin is not.
		GameState.getInstance().addSuperVar("coin_normal_1", "1");
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, () =>
		{
			Scenes.GameScene();
			foreach (string coin in new[] { "coin_normal_1", last })
				Fresh.Item(coin, 0, 0).tag = "gold_coin";
		});
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Run(0.2f);
		// The collected coin is hidden and the uncollected last coin stays shown.
		Assert.False(GameObject.Find("coin_normal_1").renderer.enabled);
		Assert.True(GameObject.Find(last).renderer.enabled);
	}
}
