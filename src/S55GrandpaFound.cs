/*
 * Chains two speeches through callbacks. After the first, it shows the blimp and plane and plays
 * the camera and blimp animations. After the second, onSkip finishes. Finishing enables the krata
 * colliders and the fake 57-to-58 exit, disables the real exit, hides the blimp and adds the
 * seventh objective to the diary.
 */
using UnityEngine;

public class S55GrandpaFound : Cutscene {

	public GameObject lagrangeBlimp;
	public GameObject lagrangePlane;
	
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
		
		GameObject.Find("krata").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("krataGame").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("57goto58Fake").GetComponent<ItemInfo>().setColliderActive(true);
        GameObject.Find("57goto58").GetComponent<ItemInfo>().setColliderActive(false);
        
		// Only the blimp is hidden here; lagrangePlane, shown in endSpeech1, stays active.
		lagrangeBlimp.GetComponent<ItemInfo>().setActive(false);
		
		Diary.getInstance().addText("obj",transform.root.GetComponent<GameManager>(),"txt_obj_title_7","txt_obj_cnt_7",true);

	}

	public override void StartCutScene(){
		base.StartCutScene();
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s55_grandpa1",new SpeechSystem.SpeechFinished(this.endSpeech1));
	}
	
	public void endSpeech1(){
		GameObject.Find("Main Camera").animation.Play("s55_Lagrange");
		lagrangeBlimp.GetComponent<ItemInfo>().setActive(true);
		lagrangePlane.GetComponent<ItemInfo>().setActive(true);
		lagrangeBlimp.animation.Play("s55_LagrangeMove");
		// The second speech starts right after the blimp animation, so both play together.
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s55_grandpa5",new SpeechSystem.SpeechFinished(this.endSpeech2));
	}
	
	public void endSpeech2(){
		onSkip();
	}
	
}
