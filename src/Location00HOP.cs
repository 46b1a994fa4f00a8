/*
 * When the hidden-object minigame reports "gameSuccess", shows itemKlamka, moves it into the
 * inventory and returns to locationBack with its camera move.
 */
using UnityEngine;

public class Location00HOP : LocationInfo {
	public override void eventHit(GameManager gameManager,string eventName){
		base.eventHit(gameManager,eventName);
		MainConsts.DebugLog(eventName);
		if(eventName=="gameSuccess"){
			GameObject.Find("itemKlamka").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			gameManager.moveItemToInventory(GameObject.Find("itemKlamka").collider);
			gameManager.goToLocation(locationBack,false,changeLocationMoveCamera);
		}
	}
}
