/*
 * When the gears minigame succeeds, moves the basement key into the inventory and returns to
 * locationBack. While this location is active, the dirt-marks collider is off; it is turned back
 * on when the location deactivates.
 */
using UnityEngine;

public class Location11Gears : LocationInfo {
	public override void eventHit(GameManager gameManager,string eventName){
		base.eventHit(gameManager,eventName);
		MainConsts.DebugLog(eventName);
		if(eventName=="gameSuccess"){
			gameManager.moveItemToInventory(GameObject.Find("itemBasementKey").collider);
			gameManager.goToLocation(locationBack,false,changeLocationMoveCamera);
		}
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		// The collider is off for as long as this view is active, so the dirt marks cannot be hit
		// here.
		GameObject.Find("QuadDirtMarks11").GetComponent<ItemInfo>().setColliderActive(false);
	}
	
	public override void onDeactivate(){
		base.onDeactivate();
		GameObject.Find("QuadDirtMarks11").GetComponent<ItemInfo>().setColliderActive(true);
	}
}
