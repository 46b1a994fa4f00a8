/*
 * When the hidden-object minigame succeeds, shows itemGear, moves it into the inventory and
 * returns to locationBack. Activation and deactivation handle Bulb12 the same way Location12 does.
 */
using UnityEngine;

public class Location12HOP : LocationInfo {
	public override void eventHit(GameManager gameManager,string eventName){
		base.eventHit(gameManager,eventName);
		MainConsts.DebugLog(eventName);
		if(eventName=="gameSuccess"){
			GameObject.Find("itemGear").GetComponent<ItemInfo>().setRendererActive(true);
			gameManager.moveItemToInventory(GameObject.Find("itemGear").collider);
			gameManager.goToLocation(locationBack,false,changeLocationMoveCamera);
		}
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		// Same power check as Location12, so the bulb looks the same inside this view as outside
		// it.
		if(GameObject.Find("unpluggedEvent").collider.enabled){
			GameObject.Find("Bulb12").GetComponent<BlinkingLight>().turnOff(false);
		}
		else{
			GameObject.Find("Bulb12").GetComponent<BlinkingLight>().blinkingOn=true;
		}
	}

	public override void onDeactivate(){
		base.onDeactivate();
		GameObject.Find("Bulb12").GetComponent<BlinkingLight>().blinkingOn=false;
	}
}
