using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>What every scene does in its Start: tells the loader it has arrived.</summary>
	class SceneStart : MonoBehaviour
	{
		void Start() { LoadingManager.getInstance().onStartScene(); }
	}

	[Fact]
	public void BootSceneStreamsTheMainMenuThroughTheLoader()
	{
		Fresh.Engine();
		EngineHost.RegisterScene("boot", () => new GameObject("logo").AddComponent<LogoScene>());
		EngineHost.RegisterScene(MainConsts.SCENE_MAIN_MENU_S, () => new GameObject("menu").AddComponent<SceneStart>(), 1f);
		EngineHost.LoadScene("boot");
		EngineHost.Step();
		EngineHost.Step();
		LoadingManager lm = LoadingManager.getInstance();
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, lm.getLastDownloadRequest());
		Assert.Contains(EngineHost.draws, d => d.text == lm.getDownloadProgressMessage() && d.text.Contains("%"));
		Assert.Equal("boot", Application.loadedLevelName);

		EngineHost.Run(1f);
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
		Assert.Equal(string.Empty, lm.getLastDownloadRequest());
		Assert.Equal(string.Empty, lm.getLastLoadRequest());
	}

	[Fact]
	public void LoadRequestStaysUntilTheNextSceneStarts()
	{
		Fresh.Engine();
		EngineHost.RegisterScene("a", () => new GameObject("a"));
		EngineHost.RegisterScene("b", () => new GameObject("b").AddComponent<SceneStart>());
		EngineHost.LoadScene("a");
		LoadingManager lm = LoadingManager.getInstance();
		lm.tryToLoadScene("b");
		lm.onUpdate();
		Assert.Equal("b", lm.getLastLoadRequest());
		Assert.Equal("a", Application.loadedLevelName);
		EngineHost.Step();
		Assert.Equal("b", Application.loadedLevelName);
		Assert.Equal("b", lm.getLastLoadRequest());
		EngineHost.Step();
		Assert.Equal(string.Empty, lm.getLastLoadRequest());
	}
}
