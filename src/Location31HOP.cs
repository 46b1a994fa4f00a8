/*
 * Hidden-object game for location 31: success makes itemSphere1 visible, moves it to the inventory
 * and returns to locationBack; Location31 expects that sphere to be dragged onto its druid.
 */
using System;
using UnityEngine;

public class Location31HOP : LocationInfo {
    public override void eventHit(GameManager gameManager, String eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            UnityEngine.GameObject.Find("itemSphere1").GetComponent<ItemInfo>().setRendererActive(true);
            gameManager.moveItemToInventory(UnityEngine.GameObject.Find("itemSphere1").collider);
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
