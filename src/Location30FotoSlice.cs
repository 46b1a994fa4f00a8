/*
 * Closes a picture mini-game: on "gameSuccess" it returns to locationBack and re-enables the
 * colliders of the picture area and its four corners, so the corner click sequence in Location30
 * can be played; other events only reach the base handler and the debug log.
 */
using System;
using UnityEngine;

public class Location30FotoSlice : LocationInfo {
    public override void eventHit(GameManager gameManager, String eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
            UnityEngine.GameObject.Find("areaPicture").GetComponent<ItemInfo>().setColliderActive(true);
            UnityEngine.GameObject.Find("LeftDownCornerPic").GetComponent<ItemInfo>().setColliderActive(true);
            UnityEngine.GameObject.Find("LeftUpCornerPic").GetComponent<ItemInfo>().setColliderActive(true);
            UnityEngine.GameObject.Find("RightDownCornerPic").GetComponent<ItemInfo>().setColliderActive(true);
            UnityEngine.GameObject.Find("RightUpCornerPic").GetComponent<ItemInfo>().setColliderActive(true);
        }
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
    }
}
