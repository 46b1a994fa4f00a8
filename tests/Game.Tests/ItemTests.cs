using UnityEngine;
using Xunit;

public class ItemTests
{
	[Fact]
	public void TouchedItemComesBackAsLeftOnAFreshLoadOfTheScene()
	{
		Fresh.NewGame(1);
		// The scene holds a lamp with a rigidbody: its state is saved with the game.
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, () => { Scenes.GameScene(); Fresh.Item("lamp", 100, 0).gameObject.AddComponent<Rigidbody>(); });
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Step();
		ItemInfo lamp = GameObject.Find("lamp").GetComponent<ItemInfo>();
		lamp.setRendererActive(false);
		lamp.eventBehaviour = "broken";
		lamp.transform.position = new Vector3(120, 5, 0);
		SaveManager.SaveGame();

		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Step();
		lamp = GameObject.Find("lamp").GetComponent<ItemInfo>();
		Assert.False(lamp.renderer.enabled);
		Assert.True(lamp.collider.enabled);
		Assert.Equal("broken", lamp.eventBehaviour);
		Assert.Equal(new Vector3(120, 5, 0), lamp.transform.position);
	}

	/// <summary>The plain game scene with a secret door that it holds inactive and a wall that opens it when the gear is dropped.</summary>
	static void SecretDoor()
	{
		Scenes.GameScene();
		ItemInfo secret = Fresh.Item("secretDoor", -100, 0);
		Fresh.Target(Fresh.Item("wall", 100, 0).gameObject, "itemGear").objectActivate = new[] { secret.gameObject };
		secret.gameObject.SetActive(false);
	}

	[Fact]
	public void ObjectSwitchedOnInPlayIsOnAfterContinue()
	{
		Fresh.NewGame(1);
		EngineHost.RegisterScene(MainConsts.SCENE_GRANDPA_HOUSE_S, SecretDoor);
		EngineHost.LoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
		EngineHost.Run(0.5f);
		StoryTests.Give("itemGear");
		StoryTests.Drag("itemGear", GameObject.Find("wall"));
		Assert.NotNull(GameObject.Find("secretDoor"));
		Ui.Click("menu_btn");
		EngineHost.Run(1f);

		Fresh.Continue(SecretDoor);
		Assert.Equal(MainConsts.SCENE_GRANDPA_HOUSE_S, Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("secretDoor"));
	}

	[Fact]
	public void PickedUpItemsStackInTheInventoryByMultiID()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo hat1 = Fresh.Item("hat1", 100, 50), hat2 = Fresh.Item("hat2", -100, 50);
		hat1.multiID = hat2.multiID = "itemHat_multi5";
		EngineHost.Step();
		gm.moveItemToInventory(hat1.collider);
		EngineHost.Run(3f);
		gm.moveItemToInventory(hat2.collider);
		EngineHost.Run(3f);
		GameState gs = GameState.getInstance();
		Assert.Equal(1, gs.getItemCount());
		Assert.Equal(2, gs.getSpriteCount("itemHat_multi5"));
		Assert.Null(GameObject.Find("hat1"));
		Assert.Null(GameObject.Find("hat2"));
		Assert.Null(gs.getNextLateDelegate());
		Assert.Equal("bip_1", gm.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void LocationEventsDiscoverPushAndChangeLocation()
	{
		GameManager gm = Fresh.NewGame(1);
		ItemInfo box = Fresh.Item("box", 0, 0), crate = Fresh.Item("crate", 50, 0), door = Fresh.Item("door", -50, 0);
		box.eventBehaviour = "discover";
		crate.eventBehaviour = "pushable";
		crate.pushForce = new Vector3(0, 0, 3);
		GameObject hall = Scenes.Location(gm.transform, "location01", 500);
		door.changeLocation = hall;
		EngineHost.Step();

		gm.eventHit(box.gameObject);
		Assert.False(box.gameObject.activeSelf);
		gm.eventHit(crate.gameObject);
		Assert.Equal(10f, crate.GetComponent<Rigidbody>().mass);
		Assert.Equal(new Vector3(0, 0, 3), crate.GetComponent<Rigidbody>().force);
		Assert.Equal("", crate.eventBehaviour);
		Assert.Equal("", SaveManager.getStringKey("crate_event"));
		gm.eventHit(door.gameObject);
		Assert.Equal(hall, gm.getCurrentLocation());
		Assert.True(hall.GetComponent<LocationInfo>().isActivated());
	}
}
