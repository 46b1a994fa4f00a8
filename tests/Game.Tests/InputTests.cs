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
	public void ReleaseAfterAPressOnAMessageDoesNothingInTheWorld()
	{
		GUIManager gui = Fresh.NewGame(1).getGUIManager();
		gui.showMessage("note", delegate() {});
		EngineHost.Step();
		Rect close = Ui.Find("Close").rect;
		Fresh.Item("itemGear", close.x + close.width / 2 - Screen.width / 2, Screen.height / 2 - close.y - close.height / 2);
		Ui.Click("Close");
		// The credits' button lies there too.
		gui.showMessageAnimated("credits", delegate() {});
		EngineHost.Step();
		Ui.Click("Close");
		EngineHost.Run(3f);
		Assert.Null(gui.Messages.getActiveMessage());
		Assert.Null(gui.AnimatedMessages.getActiveMessage());
		Assert.False(GameState.getInstance().containsItem("itemGear"));
	}

	[Fact]
	public void PickedUpItemReachesTheLocation()
	{
		StoryTests.GrandpaDoor();
		ItemInfo board = Fresh.Item("switchesGameEvent", 300, 0, GameObject.Find("location12").transform);
		board.collider.enabled = false;
		// The ladder has made the key reachable.
		GameObject key = GameObject.Find("itemKeyGrandpaDoor");
		key.collider.enabled = true;
		Ui.ClickWorld(key.transform.position);
		EngineHost.Run(3f);
		Assert.True(GameState.getInstance().containsItem("itemKeyGrandpaDoor"));
		Assert.True(board.collider.enabled);
	}

	[Fact]
	public void HiddenObjectsTakeNoClicksAndTheClickGoesBehind()
	{
		Fresh.NewGame(1);
		// The scene anew with a coin of another difficulty, which the game hides, before a click area with no renderer.
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		Fresh.Item("coin_hard_1", 100, 0).tag = "gold_coin";
		GameObject area = new GameObject("area");
		area.transform.parent = GameObject.Find("location00").transform;
		area.transform.position = new Vector3(100, 0, 5);
		area.AddComponent<Collider>().size = new Vector3(40, 40, 1);
		area.AddComponent<ItemInfo>().eventBehaviour = "discover";
		EngineHost.Run(0.5f);
		Ui.ClickWorld(new Vector3(100, 0, 0));
		EngineHost.Run(3f);
		Assert.Equal(0, GameState.getInstance().getGold());
		Assert.False(area.activeSelf);
	}

	[Fact]
	public void StackedItemPressedAndMovedIsPickedUp()
	{
		Fresh.NewGame(1);
		Fresh.Item("hat1", 100, 50).multiID = "itemHat_multi5";
		EngineHost.Step();
		Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(100, 50, 0));
		EngineHost.MouseMove(at.x, at.y);
		EngineHost.MouseButton(0, true);
		EngineHost.Step();
		EngineHost.MouseMove(at.x + 15, at.y);
		EngineHost.Step();
		EngineHost.MouseButton(0, false);
		EngineHost.Run(3f);
		Assert.DoesNotContain(EngineHost.errors, e => e.Contains("No sprite"));
		Assert.True(GameState.getInstance().containsItem("itemHat_multi5"));
	}

	[Fact]
	public void OnlyClicksOnNothingCountAsUselessAndTheirLimitRestartsTheHintRefill()
	{
		GameManager gm = Fresh.NewGame(2);
		Fresh.Item("box", 100, 50);
		EngineHost.Step();
		GUIManager gui = gm.getGUIManager();
		gui.setHintState(0);
		// A full gauge first shows the hint tutorial.
		EngineHost.Run(0.1f);
		Ui.Click("Close");
		Vector3 empty = new Vector3(-200, 100, 0);
		Ui.ClickWorld(empty);
		// A click on an object, whatever it does, is not useless and clears the count.
		for (int i = 0; i <= MainConsts.CLICK_LIMIT_HARD; i++) Ui.ClickWorld(new Vector3(100, 50, 0));
		for (int i = 0; i < MainConsts.CLICK_LIMIT_HARD; i++) Ui.ClickWorld(empty);
		Assert.Equal(0, gui.getHintState());
		Ui.ClickWorld(empty);
		Assert.Equal(MainConsts.HINT_STEPS, gui.getHintState());
	}

	[Fact]
	public void InventoryPanelUsesAMapItemAndScrolls()
	{
		GameManager gm = Fresh.NewGame(1);
		StoryTests.Give("itemPapers");
		Assert.Null(Ui.Find("map_btn"));
		// Over the inventory button the panel opens.
		EngineHost.MouseMove(40, Screen.height - 40);
		EngineHost.Run(0.1f);
		Ui.Click("itemPapers");
		Assert.Equal(MainConsts.MAP_GRANDPA_HOUSE, gm.getMiniMapEnabled());
		Assert.True(GameState.getInstance().containsItem("itemPapers"));
		EngineHost.Step();
		Assert.NotNull(Ui.Find("map_btn"));

		// Past four items the panel's lower arrow scrolls the list; it lies clear of the menu button.
		foreach (string item in new[] { "itemGear", "itemBroom", "itemCandle", "itemLom" })
			StoryTests.Give(item);
		EngineHost.Step();
		Assert.Null(Ui.Find("itemLom"));
		Rect panel = Ui.Find("inventory_a").rect;
		Ui.ClickAt(panel.x + panel.width * 0.346f, panel.y + panel.height * 0.94f);
		Assert.NotNull(Ui.Find("itemLom"));
		EngineHost.Run(1.5f);
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
	}

	[Fact]
	public void ItemPressedAndMovedIsDraggedOntoATarget()
	{
		Fresh.NewGame(1);
		ItemInfo gear = Fresh.Item("itemGear", 100, 50), door = Fresh.Item("door", -100, 50), wall = Fresh.Item("wall", 0, -100);
		Fresh.Target(door.gameObject, "itemGear").objectDeactivate = new[] { wall.gameObject };
		EngineHost.Step();
		foreach (Vector3 to in new[] { new Vector3(300, 50, 0), door.transform.position })
		{
			Vector3 from = Camera.main.WorldToScreenPoint(gear.transform.position), drop = Camera.main.WorldToScreenPoint(to);
			EngineHost.MouseMove(from.x, from.y);
			EngineHost.MouseButton(0, true);
			EngineHost.Step();
			EngineHost.MouseMove(drop.x, drop.y);
			EngineHost.Step();
			Assert.False(gear.renderer.enabled);
			EngineHost.MouseButton(0, false);
			EngineHost.Step();
			// Dropped off a target, the item is back where it was.
			Assert.Equal(to.x == 300, gear.renderer.enabled);
		}
		Assert.False(wall.gameObject.activeSelf);
		Assert.False(GameState.getInstance().containsItem("itemGear"));
	}

	[Fact]
	public void ObjectWithAViewZoomsInAndItsInsideTakesTheClicks()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo drawer = Fresh.Item("drawer", 200, 0);
		drawer.GetComponent<Collider>().size = new Vector3(100, 100, 1);
		GameObject view = new GameObject("drawerView");
		view.transform.parent = drawer.transform;
		view.transform.position = new Vector3(200, 0, -10);
		view.AddComponent<Camera>().enabled = false;
		ItemInfo letter = Fresh.Item("letter", 200, 0);
		letter.transform.parent = drawer.transform;
		letter.eventBehaviour = "discover";
		EngineHost.Step();
		Ui.ClickWorld(new Vector3(200, 0, 0));
		Assert.Same(drawer.gameObject, gm.getZoomedObject());
		Assert.False(drawer.collider.enabled);
		// The camera moves into the drawer's view.
		EngineHost.Run(2f);
		Ui.ClickWorld(new Vector3(200, 0, 0));
		Assert.False(letter.gameObject.activeSelf);
		Ui.Click("arrow");
		Assert.Null(gm.getZoomedObject());
		Assert.True(drawer.collider.enabled);
	}
}
