/*
 * Plays a chained dialogue scene. Each step shows a line and hands the next step to
 * setActiveSpeech as its SpeechFinished callback, so the order runs StartCutScene, druidA1,
 * druidA2 and then druidA3, which ends the scene. Along the way it swaps travel colliders, hides
 * the fire and reveals the sphere with its light and particles. It also moves the Druid31_1 hint
 * from unexecuted to executed. The druid and fire objects are cached in onStart, so onStart must
 * run before any step.
 */
using UnityEngine;

public class AliceLight31 : Cutscene {
	GameObject firePlace;
	GameObject druid;
	protected override void onStart() {
		_skipable = false;
		_blocking = true;
	    // Cached here because druidA2 deactivates the fire, and GameObject.Find does not return
	    // inactive objects.
	    firePlace = GameObject.Find("Fire31");
		druid = GameObject.Find("Female Druid31");
	}	
	
	public override void finishCutscene() {
		base.finishCutscene();
	}	
	
	public override void StartCutScene() {
		base.StartCutScene();
		transform.root.GetComponent<GameManager>().unexecuteHint("Druid31_1");		
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_ornamentedbox_aliceQ"), new SpeechSystem.SpeechFinished(druidA1));
	}
	
	void druidA1() {
		druid.GetComponent<Animator>().Play("NPCTalking");
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_ornamentedbox_aliceA1"), new SpeechSystem.SpeechFinished(druidA2), MainConsts.color_hero, MainConsts.style_hero, true);
	}
	
	void druidA2() {
		druid.GetComponent<Animator>().Play("NPCTalking");
		GameObject.Find("31gotoLocation30").GetComponent<ItemInfo>().setColliderActive(false);
		GameObject.Find("31gotoLocation30Disabled").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("32gotoLocation33").GetComponent<ItemInfo>().setColliderActive(false);
		firePlace.SetActive(false);
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_ornamentedbox_aliceA2"), new SpeechSystem.SpeechFinished(druidA3), MainConsts.color_hero, MainConsts.style_hero, true);
	}
	
	void druidA3() {
		druid.GetComponent<Animator>().Play("WizardHelixSpell");
		druid.transform.rotation = GameObject.Find("DruidPos2").transform.rotation;
		GameObject.Find("Sphere31").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
        GameObject.Find("Sphere31Light").GetComponent<ItemInfo>().setLightActive(true);
		GameObject.Find("Flare02").GetComponent<ItemInfo>().setParticlesActive(true);
		// No callback is passed, so the chain ends here and finishCutscene below runs without
		// waiting for this line to close.
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_ornamentedbox_aliceA3"), null, MainConsts.color_hero, MainConsts.style_hero, true);
		GameObject.Find("hop31Start").GetComponent<ItemInfo>().setColliderActive(true);
		transform.root.GetComponent<GameManager>().executeHint("Druid31_1");

		GameObject.Find("firesOff").GetComponent<ItemInfo>().eventBehaviour = "off";
	
		finishCutscene();		
	}
}
