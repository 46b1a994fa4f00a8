using UnityEngine;

/**
 * A component indicating that an item is a "pile" (an item marking
 * the completion of an order) and contains references to the blockades
 * which should have been completed.
 */
public class PileObject : MonoBehaviour {

	public GameObject[] blocking; //the blockade objects
}

/**
 * This component handles the minigame for the <Archeologist,Illusions>
 * instance (5-3D).
 */
public class Pile3DMiniGame : miniGameManager {
    public PileObject[] blockades;
    public PileObject reward;

    // Initializes variables the first time the minigame is played.
    protected override void internalAwake () {
		_wasinitialized = false;
    }

    /* The function monitors the game and checks weather the ending conditions
     * were all verified. If so the game can be ended.
     */
    protected override void updateGame () {
		if(!_active) 
			return;
		
		bool completed = true;
		// The game is won once every blocker listed by the reward pile is inactive.
		foreach(GameObject go in reward.blocking) {
			if(go.activeInHierarchy) {
				completed = false;
			}
		}
		
		if(completed) {
			endGame(true);
		}
    }

    public override void eventFired (GameObject eventObject) {
		base.eventFired(eventObject);
		if (eventObject.GetComponent<PileObject>() != null) {
			// objectTaken runs as the callback once the get animation finishes.
			eventObject.GetComponent<ItemInfo>().startGetAnimation(objectTaken);
		}
	}

	private void objectTaken(GameObject objectTaken) {
		if (objectTaken.GetComponent<PileObject>() != null) {
			// Hides the taken pile, then unlocks every pile whose blockers are all inactive.
			objectTaken.GetComponent<ItemInfo>().setActive(false);
			//enable blockades
			foreach(PileObject p in blockades) {
				bool canEnable = true;
				foreach(GameObject go in p.blocking) {
					if(go.activeInHierarchy) {
						canEnable = false;
					}
				}
				if(canEnable) {
					// A pile becomes touchable only after all its blockers are gone. Piles already
					// unlocked are enabled again.
					p.GetComponent<ItemInfo>().setColliderActive(true);
				}
			}
		}
	}

}
