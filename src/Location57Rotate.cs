/*
 * On gameSuccess this returns to locationBack and plays the krata animation. It then swaps the
 * SteamFactoryFake collider for the SteamFactory one and changes the touch speech of 57goto58Fake.
 */
using UnityEngine;


/// <summary>
/// 57 lokacja:
/// 
/// </summary>

public class Location57Rotate : LocationInfo {
	
	
	public Location57Rotate() :base() {
	}

	public override void eventHit(GameManager gameManager, string eventName) {
		
		//dodatkowe eventy
		base.eventHit(gameManager, eventName);
		
		MainConsts.DebugLog(eventName);

        if (eventName == "gameSuccess") {
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);

			GameObject.Find("krata").animation.Play();
			// Serialize is called right after each change to krata and 57goto58Fake, so both
			// objects have their new state stored.
			GameObject.Find("krata").GetComponent<ItemInfo>().Serialize();

			GameObject.Find("SteamFactoryFake").GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("SteamFactory").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("57goto58Fake").GetComponent<ItemInfo>().touchSpeech = "s57_lagrangeSterownia2";
			GameObject.Find("57goto58Fake").GetComponent<ItemInfo>().Serialize();
		}

	}

}
