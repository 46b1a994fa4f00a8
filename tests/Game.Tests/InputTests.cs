using UnityEngine;
using Xunit;

public class InputTests
{
	[Fact]
	public void ClickOnAnItemPicksItUpIntoTheInventory()
	{
		Fresh.NewGame(1);
		Fresh.Item("itemGear", 100, 50);
		EngineHost.Step();
		Ui.ClickWorld(new Vector3(100, 50, 0));
		EngineHost.Run(3f);
		Assert.True(GameState.getInstance().containsItem("itemGear"));
		Assert.Null(GameObject.Find("itemGear"));
	}

	[Fact]
	public void ClickOnAnEventObjectReachesTheLocation()
	{
		Fresh.NewGame(1);
		Fresh.Item("box", -100, 0).eventBehaviour = "discover";
		EngineHost.Step();
		Ui.ClickWorld(new Vector3(-100, 0, 0));
		Assert.Null(GameObject.Find("box"));
	}

	[Fact]
	public void UselessClicksPastTheLimitRestartTheHintRefill()
	{
		GameManager gm = Fresh.NewGame(2);
		Fresh.Item("itemGear", 100, 50);
		EngineHost.Step();
		GUIManager gui = gm.getGUIManager();
		gui.setHintState(0);
		// A full gauge first shows the hint tutorial.
		EngineHost.Step();
		Ui.Click("Close");
		Vector3 empty = new Vector3(-200, 100, 0);
		Ui.ClickWorld(empty);
		// A used click clears the count.
		Ui.ClickWorld(new Vector3(100, 50, 0));
		for (int i = 0; i < MainConsts.CLICK_LIMIT_HARD; i++) Ui.ClickWorld(empty);
		Assert.Equal(0, gui.getHintState());
		Ui.ClickWorld(empty);
		Assert.Equal(MainConsts.HINT_STEPS, gui.getHintState());
	}

	[Fact]
	public void MapItemUsedFromTheInventoryEnablesItsMap()
	{
		GameManager gm = Fresh.NewGame(1);
		GameState.getInstance().addInventoryItem(Resources.Load<Sprite>("_Sprites/itemPapers"), null);
		Assert.Null(Ui.Find("map_btn"));
		// Over the inventory button the panel opens.
		EngineHost.MouseMove(40, Screen.height - 40);
		EngineHost.Run(0.1f);
		Ui.Click("itemPapers");
		Assert.Equal(MainConsts.MAP_GRANDPA_HOUSE, gm.getMiniMapEnabled());
		Assert.True(GameState.getInstance().containsItem("itemPapers"));
		EngineHost.Step();
		Assert.NotNull(Ui.Find("map_btn"));
	}
}
