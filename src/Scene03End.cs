/*
 * StartCutScene marks finalControl as "finalStarted", saves it and plays two speeches in turn,
 * with the druid talking during each. After the second speech, finalProc sets the pointer cursor
 * and shows the cursor, then calls finishCutscene to load the engine factory scene. closeTheGame
 * goes straight to finishCutscene.
 */
using UnityEngine;

public class Scene03End : Cutscene {
	
	public GameObject druid;
	public GameObject[] ravens;
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
	}
	
	public override void finishCutscene(){
		base.finishCutscene();
		
		GameState.getInstance().setScene(transform.root.GetComponent<GameManager>(),MainConsts.SCENE_ENGINE_FACTORY_S);
	}

	public override void StartCutScene(){
		base.StartCutScene();
		GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour = "finalStarted";
		GameObject.Find("finalControl").GetComponent<ItemInfo>().Serialize();
		finalSpeach();
	}
	
	public void aliceShoot(){
		
	}
	
	public void afterShoot(){
		
	}
	
	public void finalSpeach(){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_final"),new SpeechSystem.SpeechFinished(this.finalSpeach2));
		druid.GetComponent<Animator>().Play("NPCTalking");
	}
	
	public void finalSpeach2(){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("cs03_final2"),new SpeechSystem.SpeechFinished(this.finalProc));
		druid.GetComponent<Animator>().Play("NPCTalking");
	}
	
	public void finalProc(){
		// The cursor is restored only on the speech path; closeTheGame finishes without these two
		// steps.
		transform.root.GetComponent<GUIManager>().setPointerCursor();
		Screen.showCursor = true;
		finishCutscene();
	}
	
	public void closeTheGame(){
		finishCutscene();
	}
	
}
