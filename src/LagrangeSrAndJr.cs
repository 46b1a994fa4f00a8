/*
 * Runs three speeches chained through speech-finished callbacks. StartCutScene marks LagrangeSr as
 * "finalStarted" and saves it. The first callback brings in the fleeing bad guy and the revolver.
 * The second hides him, shows the outside bad guys and plays their animation. The third goes to
 * onSkip, which hides the outside bad guys and calls finishCutscene. That adds two diary entries,
 * clears the minimap, removes two inventory items if they are held and loads the zeppelin scene.
 */
using UnityEngine;

public class LagrangeSrAndJr : Cutscene {
	
	public GameObject badGuy;
	public GameObject revolver;
	public GameObject[] badGuysOutside;
	public GameObject allBadGuys;
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
	}

	/// <summary>
	/// speech3End also comes here, so the outside bad guys shown in speech2End are hidden on both
	/// the normal path and the skip path.
	/// </summary>
	protected override void onSkip(){
		base.onSkip();
		for (int a = 0; a< badGuysOutside.Length;a++){
			badGuysOutside[a].GetComponent<ItemInfo>().setActive(false);
		}
		
        
		finishCutscene();
	}
	

	public override void finishCutscene(){
		base.finishCutscene();
		
		Diary.getInstance().addText("obj",transform.root.GetComponent<GameManager>(),"txt_obj_title_6","txt_obj_cnt_6",true);
		Diary.getInstance().addText("info",transform.root.GetComponent<GameManager>(),"txt_info_title_6","txt_info_cnt_6",true);
		
		transform.root.GetComponent<GameManager>().setMiniMapEnabled("");
		
		// remove res item
        if (GameState.getInstance().containsItem("itemPapers")){
            GameState.getInstance().removeInventoryItem("itemPapers");
        }
        if (GameState.getInstance().containsItem("itemFactoryMap")){
            GameState.getInstance().removeInventoryItem("itemFactoryMap");
        }
        
        GameState.getInstance().setScene(transform.root.GetComponent<GameManager>(),MainConsts.SCENE_ZEPPELIN_S);
        
	}

	public override void StartCutScene(){
		base.StartCutScene();
		GameObject.Find("LagrangeSr").GetComponent<ItemInfo>().eventBehaviour = "finalStarted";
		GameObject.Find("LagrangeSr").GetComponent<ItemInfo>().Serialize();
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s4b_LagrangeSrJr", new SpeechSystem.SpeechFinished(this.speech1End));
	}
	
	private void speech1End(){
        GameObject.Find("Main Camera").animation.Play("s4_enter_lagrange_jr");
        // Model_Badguy2 is checked for null before it is hidden, so its absence does no harm. The
        // other objects found in this method are not checked.
        if (GameObject.Find("Model_Badguy2")!=null)
			GameObject.Find("Model_Badguy2").GetComponent<ItemInfo>().setActive(false);
		GameObject.Find("LagrangeJr4").GetComponent<ItemInfo>().setColliderActive(false);
		badGuy.GetComponent<ItemInfo>().setActive(true);
		revolver.GetComponent<ItemInfo>().setActive(true);
		badGuy.animation.Play("s4_lagrange_jr_escapes");
		
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s4b_LagrangeSrJrInside", new SpeechSystem.SpeechFinished(this.speech2End));
	}
	
	private void speech2End(){
		GameObject.Find("Main Camera").animation.Play("s4_lagrange_jr_men");
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s4b_LagrangeSrEscape", new SpeechSystem.SpeechFinished(this.speech3End));
		badGuy.GetComponent<ItemInfo>().setActive(false);
		for (int a = 0; a< badGuysOutside.Length;a++){
			badGuysOutside[a].GetComponent<ItemInfo>().setActive(true);
		}
		allBadGuys.animation.Play();
	}
	
	private void speech3End(){
		onSkip();
	}
	
	private void startLagrangeJrRun(){
		badGuy.transform.FindChild("Model_Badguy3").GetComponent<Animator>().Play("Move_Sprint450");
	}
}
