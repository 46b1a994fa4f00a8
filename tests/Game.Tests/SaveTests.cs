/*
 * Saves game state, restarts the engine with Fresh.Restart and reloads, checking what comes back.
 * The tests cover inventory stacks and the point of no return, super variables and their stored
 * form, the bounds on gold, and gold prices in PaymentManager.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// Sprites are loaded by name from the _Sprites resources folder.
	/// </summary>
	static Sprite Sprite(string name) { return Resources.Load<Sprite>("_Sprites/" + name); }

	[Fact]
	public void InventoryStacksSurviveARestart()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		gs.startNewGame(1);
		gs.addInventoryItem(Sprite("itemGear"), null);
		gs.addInventoryItem(Sprite("itemHat_multi5"), "itemHat_multi5");
		gs.addInventoryItem(Sprite("itemHat_multi5"), "itemHat_multi5");

		Fresh.Restart();
		gs = GameState.getInstance();
		gs.LoadGame();
		// The two hats stack, so there are two items, the gear and one hat stack of two.
		Assert.Equal(2, gs.getItemCount());
		Assert.True(gs.containsItem("itemGear"));
		Assert.Equal(2, gs.getSpriteCount("itemHat_multi5"));
		Assert.Equal(1, gs.getDifficultyLevel());

		// Past the point of no return the inventory is empty; an item held before comes back as new.
		gs.enterPONR();
		gs.addInventoryItem(Sprite("itemGear"), null);
		Assert.True(gs.containsItem("itemGear"));
		Assert.Equal(1, gs.getSpriteCount("itemGear"));
	}

	[Fact]
	public void SuperVarsAreEncryptedAndOnlyKnownNamesReload()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		gs.startNewGame(0);
		gs.addSuperVar("gold", "12");
		gs.addSuperVar("cheat", "1");
		// The raw stored value under __c1 must not contain the plain name "gold".
		Assert.DoesNotContain("gold", SaveManager.getStringKey("__c1"));

		Fresh.Restart();
		gs = GameState.getInstance();
		gs.loadSuperVars();
		Assert.Equal("12", gs.getSuperVar("gold"));
		// free_hints comes back as its default value even though it was never set.
		Assert.Equal(MainConsts.FREE_HINTS.ToString(), gs.getSuperVar("free_hints"));
		// A name the game does not know is dropped on reload.
		Assert.Null(gs.getSuperVar("cheat"));
	}

	[Fact]
	public void GoldOutsideItsBoundsReadsAsNone()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		// Above 10000, below 0 or not a number, gold reads as 0.
		foreach (string bad in new[] { "10001", "-1", "many" })
		{
			gs.addSuperVar("gold", bad);
			Assert.Equal(0, gs.getGold());
		}
		gs.addSuperVar("gold", "10000");
		Assert.Equal(10000, gs.getGold());
	}

	[Fact]
	public void PurchasesTakeTheirPriceInGoldOnlyWhenAffordable()
	{
		Fresh.Engine();
		GameState gs = GameState.getInstance();
		gs.loadSuperVars();
		PaymentManager pm = PaymentManager.getInstance();
		// The last bonus chapter costs 2 gold; one past the count falls to 99999.
		Assert.Equal(2, pm.getPrice("bonus_normal_" + MainConsts.BONUS_CHAPTER_COUNT));
		Assert.Equal(99999, pm.getPrice("bonus_normal_" + (MainConsts.BONUS_CHAPTER_COUNT + 1)));
		gs.addSuperVar("gold", "14");
		// A hint costs 15: 14 is too little, and buying with 20 leaves 5.
		Assert.False(pm.canBuy(gs, "hint"));
		Assert.False(pm.buyItem(gs, "hint"));
		Assert.Equal(14, gs.getGold());
		gs.addSuperVar("gold", "20");
		Assert.True(pm.buyItem(gs, "hint"));
		Assert.Equal(5, gs.getGold());
	}
}
