/*
 * Runs a trap cutscene. Starting it plays the s41DogsTrap camera animation and sends the cat to
 * the catBasePositionTrap marker. It also turns off this object's collider and saves its event
 * state as "crateStarted". When the cat arrives, catOnPosition enables both dogs' Animators and
 * plays their outer animations and this object's own. crateFallen ends the scene: it hides the
 * dogs, clears and saves the event state, moves to location41 and stops the animation.
 */
using UnityEngine;

public class Dogs41 : Cutscene {
	
	public GameObject dog1;
	public GameObject dog2;
	public GameObject dog1Outer;
	public GameObject dog2Outer;
	public GameObject cat;
	public GameObject crate;
	public Camera MainCamera;
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
	}

	// Update is called once per frame
	protected override void onUpdate() {
	}

	public override void StartCutScene(){
		base.StartCutScene();
		// camera animation
		MainCamera.animation.Play("s41DogsTrap");
		cat.GetComponent<CatControl>().gotoPoint(GameObject.Find("catBasePositionTrap").transform.position,true, new MovementFinished (catOnPosition));
		this.gameObject.GetComponent<ItemInfo>().eventBehaviour = "crateStarted";
		this.gameObject.GetComponent<ItemInfo>().setColliderActive(false);
		this.gameObject.GetComponent<ItemInfo>().Serialize();
	}
	
	public void catOnPosition(){
		// If finishCutscene has already cleared the state to "", a late arrival callback fails
		// this check and does not restart the dogs.
		if (this.gameObject.GetComponent<ItemInfo>().eventBehaviour=="crateStarted"){
		// move the dog by animation replay
		dog1.GetComponent<Animator>().enabled = true;
		dog1Outer.animation.Play();
		dog2.GetComponent<Animator>().enabled = true;
		dog2Outer.animation.Play();
		this.animation.Play();
		}
	}
	
	public void crateFallen(){
		finishCutscene();
	}
	
	public override void finishCutscene(){
		base.finishCutscene();
		dog1.GetComponent<ItemInfo>().setActive(false);
		dog2.GetComponent<ItemInfo>().setActive(false);
		this.gameObject.GetComponent<ItemInfo>().eventBehaviour = "";
		this.gameObject.GetComponent<ItemInfo>().Serialize();
		transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location41"));
		this.animation.Stop();
	}
	
}
