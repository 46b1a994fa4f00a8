using UnityEngine;
using Xunit;

public class BonusTests
{
	static void Click(string name) { Ui.ClickWorld(GameObject.Find(name).transform.position); }

	[Fact]
	public void GalleryShowsOwnedBonusesPerDifficultyAndTheSpecialPage()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		gs.addSuperVar("bonus_normal_2", "1");
		EngineHost.LoadScene(MainConsts.SCENE_MAIN_MENU_S);
		EngineHost.Run(1f);
		Ui.Click("Bonuses");
		EngineHost.Run(1.5f);
		Assert.Equal(MainConsts.SCENE_BONUSES_S, Application.loadedLevelName);
		TextMesh title = GameObject.Find("title").GetComponent<TextMesh>();
		Assert.Equal("Bonuses: Easy", title.text);
		Assert.Null(GameObject.Find("leftArrow"));
		Assert.Null(GameObject.Find("bonus_normal_2"));

		Click("rightArrow");
		Assert.Equal("Bonuses: Medium", title.text);
		Assert.NotNull(GameObject.Find("bonus_normal_2"));
		Assert.Null(GameObject.Find("2"));
		// A locked bonus shows only its name.
		Ui.ClickWorld(GameObject.Find("1").transform.position);
		EngineHost.Step();
		Assert.Equal(AndroidStringsReader.GetString("bonus_normal_1_name"), Object.FindObjectOfType<MessageSystem>().getActiveMessage());
		Ui.Click("Close");
		EngineHost.Run(0.5f);
		Click("bonus_normal_2");
		EngineHost.Step();
		Assert.Equal(AndroidStringsReader.GetString("bonus_normal_2_name") + "\n\n" + AndroidStringsReader.GetString("bonus_normal_2_info"),
			Object.FindObjectOfType<MessageSystem>().getActiveMessage());
		Ui.Click("Close");
		EngineHost.Run(0.5f);

		Click("rightArrow");
		Click("rightArrow");
		Assert.Equal(AndroidStringsReader.GetString("general_bonuses_special"), title.text);
		Assert.Null(GameObject.Find("rightArrow"));
		Assert.Null(GameObject.Find("bonus_super"));
		Click("backArrow");
		EngineHost.Step();
		Assert.Equal(MainConsts.SCENE_MAIN_MENU_S, Application.loadedLevelName);
	}

	[Fact]
	public void SuperBonusFollowsEveryChapterAndABonus()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		foreach (string diff in new[] { "easy", "normal", "hard" })
			for (int c = 1; c <= MainConsts.BONUS_CHAPTER_COUNT; c++)
				gs.addSuperVar("bonus_" + diff + "_" + c, "1");
		gs.addSuperVar("bonus_easy_A", "1");
		gs.addSuperVar("bonus_normal_A", "1");
		BonusItemsScene.refreshSuperBonusState();
		Assert.Equal("1", gs.getSuperVar("bonus_hard_B"));
		Assert.Null(gs.getSuperVar("bonus_super"));
		gs.addSuperVar("bonus_hard_A", "1");
		BonusItemsScene.refreshSuperBonusState();
		Assert.Equal("1", gs.getSuperVar("bonus_super"));
	}

	[Fact]
	public void BonusAndCoinsPickedUpInAGameScene()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo bonus = Fresh.Item("bonus_normal_1", -100, 0), coin1 = Fresh.Item("coin_normal_1", 100, 0), coin2 = Fresh.Item("coin_normal_2", 200, 0);
		bonus.tag = "bonus_item";
		coin1.tag = coin2.tag = "gold_coin";
		GameState.getInstance().addSuperVar("gold", "3");
		EngineHost.Step();
		Ui.ClickWorld(bonus.transform.position);
		EngineHost.Run(3f);
		Assert.Equal("1", GameState.getInstance().getSuperVar("bonus_normal_1"));
		Assert.Equal(AndroidStringsReader.GetString("general_first_bonus"), gm.getGUIManager().Messages.getActiveMessage());
		Ui.Click("Close");
		Ui.ClickWorld(coin1.transform.position);
		Ui.ClickWorld(coin2.transform.position);
		EngineHost.Run(3f);
		Assert.Equal(5, GameState.getInstance().getGold());
		Assert.False(coin2.gameObject.activeSelf);
	}
}
