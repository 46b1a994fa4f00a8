/*
 * Prices named shop items and checks or charges them against the gold held in a GameState, through
 * one lazily created shared instance. canBuy and buyItem both compare the gold with getPrice, and
 * buyItem then stores the remaining gold as the "gold" super variable.
 */
using System;

public class PaymentManager {

	private PaymentManager()
	{

	}
	
	private static PaymentManager instance = null;

	public static PaymentManager getInstance()
	{
        if (PaymentManager.instance == null)
        {
            PaymentManager.instance = new PaymentManager();
        }

		return PaymentManager.instance;
	}
	
	public bool canBuy(GameState gs,string itemName)
	{
		int gold = gs.getGold();
        int priceOfItem = getPrice(itemName);
        return gold >= priceOfItem;
	}
	
	/// <summary>
	/// Example: with 20 gold, buying map_actions (price 15) succeeds and stores "5"; with 10 gold
	/// it returns false and changes nothing.
	/// </summary>
	public bool buyItem(GameState gs,String itemToBuy)
	{
        int gold = gs.getGold();
        int priceOfItem = getPrice(itemToBuy);

        if (gold < priceOfItem)
        {
            return false;
        }
        
        gold -= priceOfItem;
        gs.addSuperVar("gold", gold.ToString());

        return true;
    }

    /// <summary>
    /// Chapter bonus names match only chapters 1 to BONUS_CHAPTER_COUNT. Any name not listed costs
    /// 99999, which canBuy rejects unless the gold reaches that amount.
    /// </summary>
    public int getPrice(String itemName)
    {
        for (int i = 1; i <= MainConsts.BONUS_CHAPTER_COUNT; i++)
        {
            if (itemName == "bonus_easy_" + i)
                return 6;
            else if (itemName == "bonus_normal_" + i)
                return 2;
            else if (itemName == "bonus_hard_" + i)
                return 20;
        }

        if (itemName == "bonus_easy_A")
            return 15;
        else if (itemName == "bonus_normal_A")
            return 5;
        else if (itemName == "bonus_hard_A")
            return 50;

        if (itemName == "bonus_easy_B")
            return 45;
        else if (itemName == "bonus_normal_B")
            return 15;
        else if (itemName == "bonus_hard_B")
            return 150;

        if (itemName == "diff_easy")
            return 70;
        else if (itemName == "diff_hard")
            return 40;

        if (itemName == "bonus_super")
            return 300;

        if (itemName == "hint")
            return 15;

        if (itemName == "map_actions")
            return 15;

        return 99999;
    }
}
