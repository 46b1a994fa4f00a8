/*
 * Runs the druid's dialogue through SpeechFinished callbacks, going from StartCutScene through
 * druidA1, druidA2 and druidA3 to druidA4, which applies the outcome. From druidA1 on the scene
 * can be skipped, and onSkip jumps straight to druidA4. There it reveals the plan item and the
 * mortar, herbs and whiskey items, unregisters the location delegate and retires the druid.
 */
using UnityEngine;

public class AliceWhiskey31 : Cutscene {
	GameObject druid;
	public GameObject eliksirPlan;
	
	protected override void onStart() {
		_skipable = false;
		_blocking = true;
	    druid = GameObject.Find("Female Druid31");
	}	
	
	protected override void onUpdate() {
	}
	
	public override void finishCutscene() {
		base.finishCutscene();
	}	
	
	public override void StartCutScene() {
		druid.GetComponent<Animator>().Play("NPCTalking");
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("itemWaterOfLifeAnswer"), new SpeechSystem.SpeechFinished(druidA1));
		base.StartCutScene();
	}
	
	void druidA1() {
		// Skipping is allowed only from the second line on, so the opening answer cannot be
		// skipped.
		_skipable = true;
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("itemWaterOfLifeQuestion"), new SpeechSystem.SpeechFinished(druidA2));
	}
	
	void druidA2() {
		// The next line is shown only while _activated is true, and druidA3 checks the same flag.
		if (_activated) {
			druid.GetComponent<Animator>().Play("NPCTalking");
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("itemWaterOfLifeAnswer2"), new SpeechSystem.SpeechFinished(druidA3));
		}
	}
	
	void druidA3() {
		if (_activated)
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s32_ravens"), new SpeechSystem.SpeechFinished(druidA4));
	}
	
	void druidA4() {
		eliksirPlan.GetComponent<ItemInfo>().setActive(true);
		GameObject.Find("Support").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("AlchemyMortar").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("mItemHerbs").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		GameObject.Find("mItemWhiskey").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		
		GameObject.Find("location31").GetComponent<Location31>().unregisterDelegate(transform.root.GetComponent<GameManager>(), "31aliceWhiskey");
		// The druid selector is turned off and serialized, and the druid deactivated, only after
		// finishCutscene has run.
		finishCutscene();		
		GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour = "off";
		GameObject.Find("druidSelector").GetComponent<ItemInfo>().Serialize();
		druid.GetComponent<ItemInfo>().setActive(false);
		
	}
	
	protected override void onSkip() {
		druidA4(); 
	}
	
}
