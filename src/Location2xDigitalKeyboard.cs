/*
 * Sub-location for the digital keyboard game. On gameSuccess it enables both colliders of the
 * metal door between the rooms, plays the door's opening animation and returns to locationBack.
 */
using UnityEngine;

public class Location2xDigitalKeyboard : LocationInfo {
	public Location2xDigitalKeyboard() : base() {
	}
	
	public override void eventHit(GameManager gameManager, string eventName){
		base.eventHit(gameManager, eventName);
		MainConsts.DebugLog(eventName);
		if(eventName.Equals("gameSuccess")){
			GameObject.Find("sypialniaGotoPracownia").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("DoorSypialniaPracownia").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("DoorSypialniaPracownia").GetComponent<ItemInfo>().playAnimation("OpenMetalDoor2", null, false);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
		}
	}

    public override void onActivate(bool locChanged){
        base.onActivate(locChanged);
    }
}
