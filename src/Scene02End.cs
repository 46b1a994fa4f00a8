/*
 * Chains three speeches through callbacks, starting the main camera animation after the first. The
 * last callback is onSkip, which finishes. StartCutScene marks notatkaDziadka4 as "finalStarted"
 * and saves it. Finishing clears the minimap, removes itemPapers if held and picks the next scene.
 * cameraOff and cameraOn switch this object's camera between a 0.4 far clip with a solid colour
 * and a 1000 far clip with the skybox.
 */
using UnityEngine;

public class Scene02End : Cutscene {
	

	// Use this for initialization
	protected override void onStart() {
		_skipable = false;
		_blocking = true;
		}

	protected override void onSkip(){
		base.onSkip();
		finishCutscene();
	}
	

	public override void finishCutscene(){
		base.finishCutscene();
		
		transform.root.GetComponent<GameManager>().setMiniMapEnabled("");
		
        if (GameState.getInstance().containsItem("itemPapers")){
            GameState.getInstance().removeInventoryItem("itemPapers");
        }
		
        // For example, PAYWALL true with getPaywallDisabled false gives SCENE_PAYWALL; any other
        // combination gives SCENE_DREAM_S.
        if (MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled()) {
           GameState.getInstance().setScene(transform.root.GetComponent<GameManager>(),MainConsts.SCENE_PAYWALL);
        }
        else {
            GameState.getInstance().setScene(transform.root.GetComponent<GameManager>(),MainConsts.SCENE_DREAM_S);
        }

	}

	public override void StartCutScene(){
		base.StartCutScene();
		GameObject.Find("notatkaDziadka4").GetComponent<ItemInfo>().eventBehaviour = "finalStarted";
		GameObject.Find("notatkaDziadka4").GetComponent<ItemInfo>().Serialize();
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("cs2prac_cs0", new SpeechSystem.SpeechFinished(this.speech0End));
	}
	
	private void speech0End(){
		Camera cam = GameObject.Find("Main Camera").camera;
		cam.animation.Play();
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("cs2prac_cs1", new SpeechSystem.SpeechFinished(this.speech1End));
	}
	
	private void speech1End(){
		
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("cs2prac_cs2", new SpeechSystem.SpeechFinished(this.onSkip));
	}
	
	private void cameraOff(){
		this.gameObject.camera.farClipPlane = 0.4f;
		this.gameObject.camera.clearFlags = CameraClearFlags.SolidColor;
	}
	
	private void cameraOn(){
		this.gameObject.camera.farClipPlane = 1000;
		this.gameObject.camera.clearFlags = CameraClearFlags.Skybox;
	}
	
	
}
