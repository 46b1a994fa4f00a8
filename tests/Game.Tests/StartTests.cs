/*
 * Drives the boot and main menu scenes on a simulated engine host. Each test resets the engine
 * with Fresh.Engine(), loads a scene and advances time. It then clicks on-screen controls by their
 * labels and checks the loader's requests, the loaded level and which buttons are drawn.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Takes the recorded GUI draw 30 pixels above the screen's bottom edge and parses its
	/// percentage. A label not exactly in the form "Downloading... N%" gives an empty group, and
	/// int.Parse then throws.
	/// </summary>
	static int Progress()
	{
		GuiDraw label = EngineHost.draws.Find(d => d.rect.y == Screen.height - 30);
		return int.Parse(Regex.Match(label.text, @"^Downloading\.\.\. (\d+)%$").Groups[1].Value);
	}

	[Fact]
	public void BootSceneStreamsTheMainMenuThroughTheLoader()
	{
		Fresh.Engine();
		EngineHost.LoadScene(Scenes.BOOT);
		EngineHost.Run(0.3f);
		LoadingManager lm = LoadingManager.getInstance();
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, lm.getLastDownloadRequest());
		// The menu streams in over a second: the bottom-left label shows how far it has come.
		Assert.InRange(Progress(), 27, 33);
		EngineHost.Run(0.3f);
		Assert.InRange(Progress(), 57, 63);

		// A further 0.5 s brings the total to 1.1 s, past the one-second stream, so the menu is
		// loaded by now.
		EngineHost.Run(0.5f);
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
		Assert.Equal(string.Empty, lm.getLastDownloadRequest());
		// The menu's start has cleared the request that brought it.
		Assert.Equal(string.Empty, lm.getLastLoadRequest());
		Assert.NotNull(Ui.Find("New game"));
		// On a fresh engine only New game is offered.
		Assert.Null(Ui.Find("Continue"));
	}

	[Fact]
	public void NewGameStoresTheDifficultyAndRequestsTheFirstScene()
	{
		Fresh.Engine();
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Run(0.5f);
		Ui.Click("New game");
		// Cancel closes the difficulty choice, so its buttons are no longer drawn.
		Ui.Click("Cancel");
		Assert.Null(Ui.Find("<B>Hard</B>"));
		Ui.Click("New game");
		Ui.Click("<B>Hard</B>");
		Assert.Equal(2, GameState.getInstance().getDifficultyLevel());
		// The first scene is still streaming in: the request waits as a download.
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, LoadingManager.getInstance().getLastDownloadRequest());
		EngineHost.Run(1f);
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
	}

	[Fact]
	public void DemoButtonShowsTheSponsorMessageAndNoPaywall()
	{
		Fresh.Engine();
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Run(0.5f);
		Ui.Click("Demo version");
		// One frame passes so the sponsor message has been drawn before it is looked for.
		EngineHost.Step();
		Assert.NotNull(Ui.Find(AndroidStringsReader.GetString("general_sponsor")));
		Ui.Click("Close");
		EngineHost.Step();
		Assert.Null(Ui.Find(AndroidStringsReader.GetString("general_sponsor")));
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
		Ui.Click("EULA 1.03");
		// The EULA link shows up as an external evaluation calling window.open.
		Assert.Contains(EngineHost.externalEvals, s => s.Contains("window.open"));
	}
}
