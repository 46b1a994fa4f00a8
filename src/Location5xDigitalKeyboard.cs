/*
 * On gameSuccess this deactivates the object found as robotBack and activates the
 * inspector-assigned robotBackOff. It then enables the coll50Goto53 collider, disables the
 * collider of 50goto53Disabled, and returns to locationBack.
 */
using UnityEngine;


/// <summary>
/// 5x lokacja:
/// 
/// </summary>

public class Location5xDigitalKeyboard : LocationInfo {
	
	
	public Location5xDigitalKeyboard() :base() {
	}

	public GameObject coll50Goto53;
	/// <summary>
	/// GameObject.Find returns only active objects, so an inactive object such as this one is held
	/// in a field rather than looked up by name.
	/// </summary>
	public GameObject robotBackOff;

	public override void eventHit(GameManager gameManager, string eventName) {
		
		//dodatkowe eventy
		base.eventHit(gameManager, eventName);
		
		MainConsts.DebugLog(eventName);

        if (eventName == "gameSuccess") {
			GameObject.Find("robotBack").GetComponent<ItemInfo>().setActive(false);
			robotBackOff.GetComponent<ItemInfo>().setActive(true);
			coll50Goto53.GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("50goto53Disabled").GetComponent<ItemInfo>().setColliderActive(false);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
		}

	}

	public override void onActivate(bool locChanged) {
		base.onActivate(locChanged);

	}

}
