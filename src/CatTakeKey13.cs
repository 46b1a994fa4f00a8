/*
 * Plays the sequence after the spider dies. StartCutScene shows the spider flipped and lifted and
 * disables the fake key. Speech and movement callbacks then run catSpiderStage3, catTakesKey,
 * catTakesKey2 and catBringsKey in that order: the cat walks to the meat, eats, carries the key
 * off and leaves the real key in place. finishCutscene repeats the final visibility through
 * ItemInfo, deactivates any remaining spider and moves to location13a.
 */
using UnityEngine;

public class CatTakeKey13 : Cutscene {
	/// <summary>
	/// Set in StartCutScene and used by every later step, so the steps depend on StartCutScene
	/// having run first.
	/// </summary>
	protected CatControl _cat;
	protected override void onStart() {
		_skipable = false;
		_blocking = true;
	}	
	
	public override void finishCutscene() {
		base.finishCutscene();
		GameObject.Find("switchBoxKeyCat").GetComponent<ItemInfo>().setRendererActive(false);
		GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().setRendererActive(false);
		GameObject.Find("meatBasement").GetComponent<ItemInfo>().setRendererActive(false);
		GameObject.Find("itemSwitchBoxKey").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		if (GameObject.Find("spider") != null)
		 	GameObject.Find("spider").GetComponent<ItemInfo>().setActive(false);
		transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location13a"), false, null);	
	}	
	
	public override void StartCutScene() {
		base.StartCutScene();
		_cat = GameObject.Find("kotek").GetComponent<CatControl>();
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s13_spiderdead"), new SpeechSystem.SpeechFinished(catSpiderStage3));
		GameObject.Find("yellowSpiderKillerPS").particleSystem.Play();
		GameObject.Find("spiderAnim").transform.Rotate(180f, 0f, 0f, Space.Self);
		Vector3 pos = GameObject.Find("spiderAnim").transform.position;
		// Raises the flipped spider by 11.1 units, so a y of 2 becomes 13.1.
		GameObject.Find("spiderAnim").transform.position = new Vector3(pos.x, pos.y + 11.1f, pos.z);
		GameObject.Find("spiderPrefabFloor").animation.Stop();
		// The animation is stopped before the object is deactivated, because GameObject.Find
		// cannot find it once it is inactive.
		GameObject.Find("spiderPrefabFloor").SetActive(false);
		GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().eventBehaviour = "off";
		GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().Serialize();
	}	
	
	void catSpiderStage3() {
		_cat.gotoPoint(GameObject.Find("catGoMeat").transform.position, false, new MovementFinished(catTakesKey));
	}	
	
	void catTakesKey2() {
		GameObject.Find("switchBoxKeyCat").renderer.enabled = true;
		_cat.gotoPoint(GameObject.Find("catGoSpiderFear").transform.position, false, new MovementFinished(catBringsKey));
		GameObject.Find("switchBoxKeyFake").renderer.enabled = false;
		GameObject.Find("meatBasement").renderer.enabled = false;
	}	
	
	void catTakesKey() {
		_cat.setAction(CatAction.eat);
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s13_spiderdead2"), new SpeechSystem.SpeechFinished(catTakesKey2));
	}	
	
	void catBringsKey() {
		GameObject.Find("switchBoxKeyCat").renderer.enabled = false;
		GameObject.Find("itemSwitchBoxKey").renderer.enabled = true;
		GameObject.Find("itemSwitchBoxKey").collider.enabled = true;
		_cat.useBasePosition = true;
		finishCutscene();
	}	
}
