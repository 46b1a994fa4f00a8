/*
 * On gameSuccess, control returns to locationBack. The inspector-assigned deactivatePass then
 * loses its collider and activatePass gains one.
 */
using UnityEngine;


/// <summary>
/// 5a lokacja: rozkrecanie kol zebatych
/// </summary>

public class Location5aRotateGears : LocationInfo {
	
	/// <summary>
	/// Both fields are used without null checks, so each must be assigned and must carry an
	/// ItemInfo.
	/// </summary>
	public GameObject deactivatePass;
	public GameObject activatePass;

	public Location5aRotateGears() :base() {
	}

	public override void eventHit(GameManager gameManager, string eventName) {
		
		//dodatkowe eventy
		base.eventHit(gameManager, eventName);
		
		MainConsts.DebugLog(eventName);

        if (eventName == "gameSuccess") {
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
			deactivatePass.GetComponent<ItemInfo>().setColliderActive(false);
			activatePass.GetComponent<ItemInfo>().setColliderActive(true);
		}

	}

}
