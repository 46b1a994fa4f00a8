/*
 * Sub-location for the memory game, which opens after four of five tokens are collected. On
 * gameSuccess it removes all five from the inventory, returns to locationBack and disables
 * digitalKeyboard.
 */
using UnityEngine;

public class Location2xMemory : LocationInfo {
	public Location2xMemory() : base() {
    }

    public override void eventHit(GameManager gameManager, string eventName) {
		base.eventHit(gameManager, eventName);
		MainConsts.DebugLog(eventName);
        if (eventName.Equals("gameSuccess")){
            GameState.getInstance().removeInventoryItem("item_zetonFiolet");
            GameState.getInstance().removeInventoryItem("item_zetonZolty");
            GameState.getInstance().removeInventoryItem("item_zetonBiel");
            GameState.getInstance().removeInventoryItem("itemAsKier");
            GameState.getInstance().removeInventoryItem("itemAsPik");
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
			GameObject.Find("digitalKeyboard").GetComponent<ItemInfo>().setColliderActive(false);
			// digitalKeyboardGame is enabled here only if diodsPanel's collider is already off;
			// the diode drag in Location2x does the matching check on digitalKeyboard.
			if(!GameObject.Find("diodsPanel").collider.enabled){
				GameObject.Find("digitalKeyboardGame").GetComponent<ItemInfo>().setColliderActive(true);
			}
		} 
	}

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
    }
}
