/*
 * Hidden-object game that on success enables the fifth ornament's collider, moves it to the
 * inventory and returns to locationBack; it is one of the five ornaments Location30 checks before
 * opening the box.
 */
using System;
using UnityEngine;

public class Location33HOP : LocationInfo {
    public override void eventHit(GameManager gameManager, String eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            UnityEngine.GameObject.Find("itemOrnament5").GetComponent<ItemInfo>().setColliderActive(true);
            gameManager.moveItemToInventory(UnityEngine.GameObject.Find("itemOrnament5").collider);
            gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
        }
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
    }

    public override void onDeactivate() {
        base.onDeactivate();
    }
}
