/*
 * Wood-pile mini-game: success returns to locationBack and puts itemLom into the inventory,
 * enabling its collider first because moveItemToInventory takes that collider.
 */
using UnityEngine;

public class Location47aWoodPile : LocationInfo {
    public override void eventHit(GameManager gameManager, string eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);

            GameObject.Find("itemLom").GetComponent<ItemInfo>().setColliderActive(true);
            gameManager.moveItemToInventory(GameObject.Find("itemLom").collider);
        }
    }
}
