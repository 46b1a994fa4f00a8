/*
 * Skippable intro cutscene. onStart sets up the message and speech systems, and StartCutScene
 * chains four mother speeches, with the last one given an empty callback. Finishing, skipping and
 * stopScene all lead to onSkip. It disables this object's Animator, clears GameState's loaded flag
 * and loads the game. feedCat, unfeedCat and stopFeeding drive the feeding animations, and
 * stopFeeding also sets the cat to eat.
 */
using UnityEngine;

public class Prescene00 : Cutscene {

	public MessageSystem msg;
	public SpeechSystem speech;
	private GameObject cat;
	
	// Use this for initialization
	protected override void onStart() {
		_skipable = true;
		_blocking = true;
		
		cat = GameObject.Find("theCat");
		
		
		msg.initMessageSystem(mainFont,GameObject.Find("ResHolder").GetComponent<ResHolder>());
		// The speech system is sized from the message system's scale, so initMessageSystem must
		// run first.
		float scale = msg.getScale();
		speech.initSpeechSystem(scale,mainFont,GameObject.Find("ResHolder").GetComponent<ResHolder>());
	}

	protected override void onUpdate(){
	}
	
	
	/// <summary>
	/// Does not call base.finishCutscene; the whole ending runs through onSkip, which in turn does
	/// not call base.onSkip.
	/// </summary>
	public override void finishCutscene(){
		onSkip();
		
	}
	
	protected override void onSkip(){
		// stop animation
		this.gameObject.GetComponent<Animator>().enabled = false;
		
		GameState.getInstance().isLoaded = false;
		GameState.getInstance().LoadGame();
	}
	
	public void stopScene(){
		finishCutscene();
	}
	
	public void startScene(){
		StartCutScene();
	}
	
	public override void StartCutScene(){
		base.StartCutScene();
		speech.setActiveSpeech(AndroidStringsReader.GetString("cs0p_mother1"),new SpeechSystem.SpeechFinished(speech2));
	}
	
	
	

	//part2
	public void speech2(){
		speech.setActiveSpeech(AndroidStringsReader.GetString("cs0p_mother2"),new SpeechSystem.SpeechFinished(speech3));
	}

	//part3
	public void speech3(){
		speech.setActiveSpeech(AndroidStringsReader.GetString("cs0p_mother3"),new SpeechSystem.SpeechFinished(speech4));
	}

	//part4
	public void speech4(){
		speech.setActiveSpeech(AndroidStringsReader.GetString("cs0p_mother4"), () => {});
	}
	
	public void feedCat(){
		GameObject.Find("heroine").animation.Play("SC01FeedCat");
		GameObject.Find("intHero").animation.Play("GENuseObject");
	}
	
	public void unfeedCat(){
		GameObject.Find("heroine").animation.Play("SC01UnFeedCat");
	}
	
	public void stopFeeding(){
		GameObject.Find("intHero").animation.Play("IdleA");
		GameObject.Find("cat_feed1").SetActive(false);
		GameObject.Find("cat_feed2").renderer.enabled = true;
		GameObject.Find("cat_feed2_r").renderer.enabled = true;
        cat.GetComponent<CatControl>().setAction(CatAction.eat);
	}
}
