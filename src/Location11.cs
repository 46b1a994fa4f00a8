/*
 * Clicking the closed door starts the CutsceneMsGreenClosed cutscene on that object, and every
 * activation switches the steam particles off.
 */
using UnityEngine;

public class Location11 : LocationInfo {
	public override bool useItem(GameManager gameManager,Sprite item){
		bool success=base.useItem(gameManager,item);
		if(success)return success;
		return false;
	}
	
	public override void eventHit(GameManager gameManager,GameObject eventObject){
		base.eventHit(gameManager,eventObject);
		if(eventObject.name=="closedDoorEvent"){
			eventObject.GetComponent<CutsceneMsGreenClosed>().StartCutScene();
		}
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		// This is the same "Steam" object that Location10 and the steam minigame look up by name.
		GameObject steamSimulation=GameObject.Find("Steam");
		steamSimulation.GetComponent<ItemInfo>().setParticlesActive(false);
	}

	public override void onDeactivate(){
		base.onDeactivate();
	}
}
