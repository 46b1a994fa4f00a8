/*
 * Plays one speech, then opens the senior door. It enables the goto collider, shows the open door,
 * hides both closed door objects and finishes the cutscene.
 */
using UnityEngine;

public class LagrangeSeniorSpeech : Cutscene {
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
	}

	protected override void onSkip(){
		base.onSkip();
		GameObject.Find("4cgotoLocation4b").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("seniorDoorOpen").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		GameObject.Find("seniorDoorClosed2").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		GameObject.Find("seniorDoorClosed").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		finishCutscene();
	}
	

	public override void finishCutscene(){
		base.finishCutscene();
	}

	public override void StartCutScene(){
		base.StartCutScene();
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s4b_seniorClosedOpen", new SpeechSystem.SpeechFinished(this.speechEnd));
	}
	
	/// <summary>
	/// The normal end of the speech goes through onSkip, so both the normal ending and a skip make
	/// the same door changes.
	/// </summary>
	private void speechEnd(){
		onSkip();
	}
	
}
