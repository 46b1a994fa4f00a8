/*
 * Sub-location for a bulb puzzle. On gameSuccess it makes the bulb parts and the assembly area in
 * the room clickable, then returns to locationBack with the camera move.
 */
using UnityEngine;

public class Location13HOP : LocationInfo {
	public Location13HOP() : base() {
	}
	
	public override void eventHit(GameManager gameManager, string eventName){
		base.eventHit(gameManager, eventName);
		// Every event name is logged before matching.
		MainConsts.DebugLog(eventName);
		if(eventName.Equals("gameSuccess")){
			GameObject.Find("eventBulb1").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("fBulb").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			GameObject.Find("fClip").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			GameObject.Find("fFilament").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			GameObject.Find("fHousing").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			GameObject.Find("areaMontazZarowki").GetComponent<ItemInfo>().setColliderActive(true);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
		}
	}
}
