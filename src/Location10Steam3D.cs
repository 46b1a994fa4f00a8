/*
 * When the steam minigame succeeds, stops the steam particles, enables the colliders on the broom
 * and screwdriver items so they can be clicked, and returns to locationBack with its camera move.
 */
using UnityEngine;

public class Location10Steam3D : LocationInfo {
	public override void eventHit(GameManager gameManager,string eventName){
		base.eventHit(gameManager,eventName);
		MainConsts.DebugLog(eventName);
		if(eventName=="gameSuccess"){
			GameObject.Find("Steam").GetComponent<ItemInfo>().setParticlesActive(false);
			GameObject.Find("itemBroom").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("itemScrewdriver").GetComponent<ItemInfo>().setColliderActive(true);
			gameManager.goToLocation(locationBack,false,changeLocationMoveCamera);
		}
	}
}
