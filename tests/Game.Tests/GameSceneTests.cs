using UnityEngine;
using Xunit;

public class GameSceneTests
{
	/// <summary>The plain game scene with a second location, "location01", as a story scene would hold it.</summary>
	static void TwoLocations()
	{
		Scenes.GameScene();
		Scenes.Location(GameObject.Find("Scene").transform, "location01", 500);
	}

	[Fact]
	public void ContinueComesBackToTheSavedLocation()
	{
		GameManager gm = Fresh.NewGame(1);
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, TwoLocations);
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Run(0.5f);
		gm = Object.FindObjectOfType<GameManager>();
		gm.goToLocation(GameObject.Find("location01"));
		Ui.Click("menu_btn");
		EngineHost.Run(1f);
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);

		Fresh.Continue(TwoLocations);
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
		gm = Object.FindObjectOfType<GameManager>();
		Assert.Equal("location01", gm.getCurrentLocation().name);
		Assert.Equal(500, Camera.main.transform.position.x);
		Assert.Equal(1, GameState.getInstance().getDifficultyLevel());
	}

	[Fact]
	public void HintGaugeRefillsAtTheDifficultysSpeed()
	{
		int[] speeds = { MainConsts.HINT_LOAD_SPEED_EASY, MainConsts.HINT_LOAD_SPEED_MEDIUM, MainConsts.HINT_LOAD_SPEED_HARD };
		for (int diff = 0; diff < 3; diff++)
		{
			GameManager gm = Fresh.NewGame(diff);
			float step = MainConsts.HINT_LOAD_TIME / speeds[diff];
			EngineHost.Run(step - 0.6f);
			Assert.Equal(MainConsts.HINT_STEPS, gm.getGUIManager().getHintState());
			EngineHost.Run(0.3f);
			Assert.Equal(MainConsts.HINT_STEPS - 1, gm.getGUIManager().getHintState());
		}
	}

	[Fact]
	public void HintsFollowTheShippedDataAndRouting()
	{
		GameManager gm = Fresh.NewGame(1);
		Fresh.Item("areaMaple", 0, 0);
		Fresh.Item("00gotoLocation10", 200, 0);
		EngineHost.Step();
		HintsManager hints = gm.getHintsManager();
		Assert.True(hints.isNextHintValid(gm));
		Assert.True(hints.showHint());
		Assert.True(hints.hintWasShowed());
		gm.eventHit(GameObject.Find("areaMaple"));
		Assert.False(hints.hintWasShowed());
		gm.executeHint("00gotoLocation10");
		// The next hint lies in location10: the routing points at the way there.
		Assert.True(hints.showHint());
		Assert.Equal(MainConsts.SCENE_GRANDPA_CORRIDOR_S, hints.getLocationsSceneNumber("location12"));
	}

	[Fact]
	public void HintMarkerStoppedWhileItPausesMovesToTheNextHint()
	{
		GUIManager gui = Fresh.NewGame(1).getGUIManager();
		Rect button = Ui.Find("hint_btn").rect;
		// The first target is where the marker starts: it is there at once and pauses before the second.
		gui.hintToScreenPoint(button.x + button.width / 2, button.y);
		gui.additionalHintToScreenPoint(100, 100);
		EngineHost.Step();
		gui.removeCurrentHint();
		gui.hintToScreenPoint(500, 300);
		EngineHost.Run(1f);
		Rect marker = EngineHost.draws.FindLast(d => d.text.StartsWith("hintGear")).rect;
		Assert.InRange(marker.x + marker.width / 2, 500, 600);
	}

	[Fact]
	public void DiaryEntryIsShownUnderItsTabAndSaved()
	{
		GameManager gm = Fresh.NewGame(1);
		Diary.getInstance().addText("note", gm, "txt_note_title_1", "txt_note_cnt_1", true);
		Ui.Click("diary_icon");
		Assert.NotNull(Ui.Find("Objectives"));
		// The info tab is the lower right margin of the page, notes the upper one.
		Rect page = Ui.Find("diary1").rect;
		Ui.ClickAt(page.x + page.width * 0.94f, page.y + page.height * 0.8f);
		Assert.NotNull(Ui.Find("Info"));
		Ui.ClickAt(page.x + page.width * 0.94f, page.y + page.height * 0.2f);
		Assert.NotNull(Ui.Find("Notes"));
		Assert.NotNull(Ui.Find("Entry 1"));
		Ui.Click("diary_icon");
		Assert.Null(Ui.Find("Notes"));

		Fresh.Restart();
		GameState.getInstance().LoadGame();
		Assert.Equal("txt_note_cnt_1", GameState.getInstance().getSpecialTexts("note")["txt_note_title_1"]);
		// Asked before the diary is shown again, it answers from the saved game.
		Assert.True(Diary.getInstance().HasTextWithTitle("txt_note_title_1", "note"));
		Assert.False(Diary.getInstance().HasTextWithTitle("txt_note_title_1", "obj"));
	}

	[Fact]
	public void NewGameFromTheMenuStartsWithAnEmptyDiary()
	{
		GameManager gm = Fresh.NewGame(1);
		Diary.getInstance().addText("note", gm, "txt_note_title_1", "txt_note_cnt_1", true);
		Ui.Click("menu_btn");
		EngineHost.Run(1f);
		Ui.Click("New game");
		Ui.Click("<B>Medium</B>");
		EngineHost.Run(1.5f);
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
		Assert.False(Diary.getInstance().HasTextWithTitle("txt_note_title_1", "note"));
	}

	[Fact]
	public void MiniMapMarksPlacesAndAClickOnOneJumpsThere()
	{
		Fresh.NewGame(1);
		// The corridor scene with two of its locations.
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_CORRIDOR_S, () =>
		{
			TwoLocations();
			GameObject.Find("location00").name = "location10";
			GameObject.Find("location01").name = "location11";
		});
		GameState.getInstance().setScene(null, MainConsts.SCENE_GRANDPA_CORRIDOR_S);
		EngineHost.Run(1.5f);
		GameManager gm = Object.FindObjectOfType<GameManager>();
		gm.goToLocation(GameObject.Find("location11"));
		gm.goToLocation(GameObject.Find("location10"));
		gm.setMiniMapEnabled(MainConsts.MAP_GRANDPA_HOUSE);
		EngineHost.Step();
		Ui.Click("map_btn");
		Assert.True(gm.getGUIManager().getMapMode());
		Assert.NotNull(Ui.Find("blue_circle"));
		Assert.NotNull(Ui.Find("exclamation"));
		// Green circles mark the visited places, location00 of the first scene and location11, then the legend.
		Rect visited = EngineHost.draws.FindAll(d => d.text == "green_circle")[1].rect;
		Ui.ClickAt(visited.x + 5, visited.y + 5);
		Assert.Equal("location11", gm.getCurrentLocation().name);
		Assert.False(gm.getGUIManager().getMapMode());

		// A marker in another scene: the game saves that scene and location, then loads them.
		// Markers come in the order the places were opened: location00, location10, location11; the current one is blue.
		foreach (string[] to in new[] { new[] { MainConsts.SCENE_GRANDPA_HOUSE_S, "location00", "0" }, new[] { MainConsts.SCENE_GRANDPA_CORRIDOR_S, "location11", "1" } })
		{
			Ui.Click("map_btn");
			visited = EngineHost.draws.FindAll(d => d.text == "green_circle")[int.Parse(to[2])].rect;
			Ui.ClickAt(visited.x + 5, visited.y + 5);
			Assert.Equal(to[0], GameState.getInstance().getSceneNumber());
			Assert.Equal(to[1], SaveManager.getStringKey("location"));
			EngineHost.Run(1.5f);
			gm = Object.FindObjectOfType<GameManager>();
			Assert.Equal(to[1], gm.getCurrentLocation().name);
		}
	}

	[Fact]
	public void SpeechChainRunsToItsEndAndCreditsScrollUp()
	{
		GameManager gm = Fresh.NewGame(1);
		GUIManager gui = gm.getGUIManager();
		bool done = false;
		gui.setActiveSpeechById("s55_grandpa1", () => done = true);
		for (int i = 1; i <= 4; i++)
		{
			Assert.Equal(AndroidStringsReader.GetString("s55_grandpa" + i), gui.Speech.getActiveSpeechTop());
			Assert.False(done);
			EngineHost.Run(MainConsts.SPEECH_TIME + 0.1f);
		}
		Assert.True(done);
		Assert.Null(gui.Speech.getActiveSpeechTop());

		gui.showMessageAnimated(AndroidStringsReader.GetString("credits"), () => { });
		EngineHost.Run(0.2f);
		float y = Ui.Find(AndroidStringsReader.GetString("credits")).rect.y;
		EngineHost.Run(0.5f);
		Assert.True(Ui.Find(AndroidStringsReader.GetString("credits")).rect.y < y);
	}
}
