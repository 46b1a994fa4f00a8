/*
 * On each activation, starts the steam particles if either steam event collider is still enabled,
 * and sets the cat to sit idle. Its one exit leads back to the grandpa house scene.
 */
using UnityEngine;

public class Location10 : LocationInfo
{
	/// <summary>
	/// This location adds no item uses of its own, so the base result is returned unchanged.
	/// </summary>
	public override bool useItem(GameManager gameManager,Sprite item){
		bool success=base.useItem(gameManager,item);
		if(success)return success;
		return false;
	}

	public override void eventHit(GameManager gameManager,GameObject eventObject){
		base.eventHit(gameManager,eventObject);
		MainConsts.DebugLog(eventObject.name);
		if(eventObject.name=="10gotoLocation00"){
			GameState.getInstance().setScene(gameManager,MainConsts.SCENE_GRANDPA_HOUSE_S);
		}
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		GameObject steamevent=GameObject.Find("steamEvent");
		GameObject steameventoff=GameObject.Find("steamEventOff");
		GameObject steamSimulation=GameObject.Find("Steam");
		// The particles are switched on while either collider is enabled. If both are off, the
		// particles are left as they are.
		if(steamevent.collider.enabled||steameventoff.collider.enabled){
			steamSimulation.GetComponent<ItemInfo>().setParticlesActive(true);
		}
		// The cat is seated on every activation, whether or not the location changed.
		_cat.setAction(CatAction.idlesit);
	}
}
