/*
 * Plays the crate and robot fall animations together with a camera animation. At the start it
 * marks industrialFall's event state "crateFallen" and saves it. When the speech ends, onSkip
 * calls finishCutscene. That swaps industrialFall for industrialFall2, enables the steel area
 * collider and the real 50-to-57 exit, disables the 50goto57Disabled collider and saves
 * robotCentralControl. It then clears and saves the event state and moves to location51.
 */
using UnityEngine;

public class S52CrateFall : Cutscene {

	public GameObject coll50Goto57;
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
	}

	protected override void onSkip(){
		base.onSkip();
		finishCutscene();
	}
	

	public override void finishCutscene(){
		base.finishCutscene();
		
		GameObject.Find("industrialFall").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		GameObject.Find("industrialFall2").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		GameObject.Find("areaSteelThing").GetComponent<ItemInfo>().setColliderActive(true);
		coll50Goto57.GetComponent<ItemInfo>().setColliderActive(true);
        GameObject.Find("50goto57Disabled").GetComponent<ItemInfo>().setColliderActive(false);
		
		GameObject.Find("robotCentralControl").GetComponent<ItemInfo>().Serialize();
		
		GameObject.Find("industrialFall").GetComponent<ItemInfo>().eventBehaviour = "";
		GameObject.Find("industrialFall").GetComponent<ItemInfo>().Serialize();
		
		transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location51"));
		
	}

	public override void StartCutScene(){
		base.StartCutScene();
		// Saved right away, so "crateFallen" persists until finishCutscene clears it.
		GameObject.Find("industrialFall").GetComponent<ItemInfo>().eventBehaviour = "crateFallen";
		GameObject.Find("industrialFall").GetComponent<ItemInfo>().Serialize();
		//s52_CrateFall
		GameObject.Find("Main Camera").animation.Play("s52_CrateFall");
		GameObject.Find("industrialFall").animation.Play("s52_Crate");
		GameObject.Find("robotCentralControl").animation.Play("s52_RobotCentralFall");
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s52_robotOff",new SpeechSystem.SpeechFinished(this.endSpeech));
	}
	
	public void endSpeech(){
		onSkip();
	}
}
