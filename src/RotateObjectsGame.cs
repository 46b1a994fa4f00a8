using UnityEngine;

/**
 * This component defines a rotating object's behaviour.
 */
public class RotateObject : MonoBehaviour {

	public int rotationsNumber; //how many rotations before it resets
	public int currentRotate; //the current rotation index
	public int winRotation; //which value is it supposed to be for victory?

    private void Start()
    {
        currentRotate = 0;
    }

    /**
	 * Called when the component is touched.
	 */
	public void onTouch() {
			// With zero rotations the object never turns.
			if(rotationsNumber>0) {
				currentRotate++;
				// Wraps the index. For example, with 4 positions the object turns 90 degrees per
				// touch and goes 3 to 0.
				currentRotate %= rotationsNumber;
				
				transform.Rotate(new Vector3(0, 0, 1), 360f/rotationsNumber);  
			}
	}
}

/**
 * This component manages the minigame of rotating objects.
 */
public class RotateObjectsGame : miniGameManager {
	public RotateObject[] rotObjs;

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
		
		bool ended = true;
		for(int i =0; i<rotObjs.Length; i++) {
			if(rotObjs[i].currentRotate!=rotObjs[i].winRotation) {
				ended  = false;
			}
		}
		
		if(ended) {
			endGame(true);
		}
    }

	/**
	 * Rotates objects randonly and enables colliders.
	 */
	protected override void firstInitialize() {
		// 30 random touches scramble the objects. The result may already match the win rotations.
		for(int i=0; i<30; i++) {
			int index = Random.Range(0, rotObjs.Length);
			rotObjs[index].onTouch();
		}
		// Colliders are enabled only after scrambling, so the player can touch the objects.
		for(int i=0; i<rotObjs.Length;i++)  {
			rotObjs[i].GetComponent<ItemInfo>().setColliderActive(true);
		}
		
		base.firstInitialize();
	}

    public override void eventFired (GameObject eventObject) {
		base.eventFired(eventObject);
		if (eventObject.GetComponent<RotateObject>() != null) {
			eventObject.GetComponent<RotateObject>().onTouch();
		}
	}

}
