/*
 * Skippable intro run as a chain of speech callbacks, phase2 to phase12, where each phase shows
 * one speech whose finish calls the next. The last one calls finishCutscene, which adds the third
 * objective to the diary. StartCutScene hides the scene-30 druid and the fake arm, points the
 * camera at cameraStart04 and blanks the view. Along the way the phases move the camera between
 * four markers and play the talking animation. They also show and hide the fake arm and swap the
 * starting druid for the scene-30 one. Every phase checks _activated, so a callback that arrives
 * while it is false does nothing and the chain stops there.
 */
using UnityEngine;

public class Scene03Start : Cutscene {
	
	public GameObject druidStart;
	public GameObject druidScene30;
	public GameObject fakeArm;
	
	// Use this for initialization
	protected override void onStart() {
		_skipable = true;
		_blocking = true;
	}
	
	public override void finishCutscene(){
		base.finishCutscene();
		
		Diary.getInstance().addText("obj",transform.root.GetComponent<GameManager>(),"txt_obj_title_3","txt_obj_cnt_3",true);
	}

	public override void StartCutScene(){
		base.StartCutScene();
		
		druidScene30.SetActive(false);
		fakeArm.SetActive(false);
		this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart04").transform,50f, false);
		// With a 0.4 far clip plane and a solid colour clear, nothing beyond 0.4 units is drawn,
		// so the first speech plays over a blank view. phase2 and onSkip restore 1000 and the
		// skybox.
		this.gameObject.camera.farClipPlane = 0.4f;
		this.gameObject.camera.clearFlags = CameraClearFlags.SolidColor;
		
        transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_whereami"),new SpeechSystem.SpeechFinished(this.phase2));
	}
	
	/// <summary>
	/// Puts the scene in the state the full chain ends in: starting druid hidden, scene-30 druid
	/// shown, camera view restored and placed at cameraStart04. It then calls finishCutscene
	/// without calling base.onSkip.
	/// </summary>
	protected override void onSkip(){
		druidStart.GetComponent<ItemInfo>().setActive(false);
		druidScene30.SetActive(true);
		this.gameObject.camera.farClipPlane = 1000;
		this.gameObject.camera.clearFlags = CameraClearFlags.Skybox;
		this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart04").transform,50f, true);
		finishCutscene();
	}
	
	private void phase2(){
		if (_activated){
			this.gameObject.camera.farClipPlane = 1000;
			this.gameObject.camera.clearFlags = CameraClearFlags.Skybox;
			this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart01").transform,50f, false);
			// speech animation
			druidStart.GetComponent<Animator>().Play("NPCTalking");
			
			
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_aliceintro"),new SpeechSystem.SpeechFinished(this.phase2b));
		}
	}
	
	private void phase2b(){
		if (_activated){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_aliceintro2"),new SpeechSystem.SpeechFinished(this.phase3));
		}
	}
	
	private void phase3(){
		if (_activated){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_age"),new SpeechSystem.SpeechFinished(this.phase4));
		}
	}
	
	private void phase4(){
		if (_activated){
		// speech animation
		druidStart.GetComponent<Animator>().Play("NPCTalking");
		
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_age2"),new SpeechSystem.SpeechFinished(this.phase5));
		}
	}
	
	private void phase5(){
		if (_activated){
			// speech animation
			druidStart.GetComponent<Animator>().Play("NPCTalking");
		
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands"),new SpeechSystem.SpeechFinished(this.phase6));
		}
	}
	
	private void phase6(){
		if (_activated){
		this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart02").transform,50f, true);
		// show fake arm
		fakeArm.SetActive(true);
		fakeArm.animation.Play();
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands2"),new SpeechSystem.SpeechFinished(this.phase7));
		}
	}
	
	private void phase7(){
		if (_activated){
			// speech animation
			druidStart.GetComponent<Animator>().Play("NPCTalking");
			
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands3"),new SpeechSystem.SpeechFinished(this.phase8));
		}
	}
	
	private void phase8(){
		if (_activated){
			// speech animation
			druidStart.GetComponent<Animator>().Play("NPCTalking");
			
			this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart03").transform,50f, true);
			fakeArm.GetComponent<ItemInfo>().setActive(false);
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands4"),new SpeechSystem.SpeechFinished(this.phase9));
		}
	}
	
	private void phase9(){
		if (_activated){
			// speech animation
			druidStart.GetComponent<Animator>().Play("NPCTalking");
			
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands5"),new SpeechSystem.SpeechFinished(this.phase10));
			// The druid swap happens after this speech starts, so the scene-30 druid is in place
			// for phase10, which plays its talking animation.
			druidStart.GetComponent<ItemInfo>().setActive(false);
			druidScene30.SetActive(true);
		}
	}
	
	private void phase10(){
		if (_activated){
			this.gameObject.GetComponent<CameraController>().controlCamera(GameObject.Find("cameraStart04").transform,50f, true);
			
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands6"),new SpeechSystem.SpeechFinished(this.phase11));
			// speech animation
			druidScene30.GetComponent<Animator>().Play("NPCTalking");
		}
	}
	
	private void phase11(){
		if (_activated){
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_hands7"),new SpeechSystem.SpeechFinished(this.phase12));
			// speech animation
			druidScene30.GetComponent<Animator>().Play("NPCTalking");
		}
		
	}
	
	private void phase12(){
		if (_activated){
			// The final callback is finishCutscene itself, so the normal path ends without onSkip.
			// By this point phase2, phase9 and phase10 have already restored the camera view and
			// swapped the druids.
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s33_druidherb2"),new SpeechSystem.SpeechFinished(this.finishCutscene));
			// speech animation
			druidScene30.GetComponent<Animator>().Play("NPCTalking");
		}
		
	}
	
	
}
