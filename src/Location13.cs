/*
 * Runs one room's puzzles: dragging items onto scene objects starts the padlock step, the
 * cat-and-spider scene, the repellent cutscene and the main switch. Each time the room is entered,
 * its state is read back from collider, renderer and eventBehaviour flags. Each multi-step speech
 * or animation sequence registers a named delegate before it starts and unregisters it in its last
 * handler. recallDelegate maps each of those names back to its handler. The repellentUse flag, set
 * by the meat or repellent drag, decides whether the end of the spider animation continues the
 * cat's dialogue. A new spider copy is created on every activation and destroyed on deactivation.
 */
using UnityEngine;

public class Location13 : LocationInfo {
	/// <summary>
	/// Spider copy created by onActivate and parented under spiderPosition; onDeactivate destroys
	/// it.
	/// </summary>
	private GameObject spider;
	/// <summary>
	/// Filled from spiderTemplate on the first activation and then reused as the source for every
	/// new spider.
	/// </summary>
	private GameObject spiderPrefab;
	public GameObject spiderTemplate;
	/// <summary>
	/// Set to false by the meat drag and to true by the repellent drag. It is read when spiderAnim
	/// ends and again in catSpiderStage2, so the repellent path skips the cat's follow-up lines.
	/// </summary>
	private bool repellentUse;
	public Location13() : base() {
	}
	
	public override bool useItem(GameManager gameManager, Sprite item){
		bool retval = base.useItem(gameManager, item);
		// This room adds no item use of its own, so it returns whatever the base class returned.
		return (retval) ? (retval) : (false);
	}
	
	/// <summary>
	/// Each name below is the one registered before its sequence starts. Each branch calls the same
	/// handler the live path uses, so a recalled sequence still finishes and unregisters itself.
	/// Names not listed here are left to the base class.
	/// </summary>
	protected override void recallDelegate(string delName){
		base.recallDelegate(delName);
		if(delName.Equals("13onPadlockMoved")){
			onPadlockMoved(GameObject.Find("Padlock"));
		}
		if(delName.Equals("13catSpiderLook")){
			// Base position is switched off here too, because a recall can run without the meat
			// drag that normally sets it.
			_cat.useBasePosition = false;
			_cat.gotoPoint(GameObject.Find("catGoSpiderFear").transform.position, false, catSpiderLook);
		}
		if(delName.Equals("13catSpiderStage2")){
			catSpiderStage2();
		}
		if(delName.Equals("13catHelpMeStage2")){
			catHelpMeStage2();
		}
	}
	
	public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto){
		bool retval = base.dragItem(gameManager, item, draggedOnto);
		// Handled combinations return true whatever the base returned; the comparison uses the
		// sprite name and the target object name.
		if(item.name.Equals("itemSwitchBoxKey") && draggedOnto.name.Equals("Padlock")){
			registerDelegate(gameManager, "13onPadlockMoved");
			// onPadlockMoved runs when the padlock's get animation ends; its name is registered
			// first so that step can be recalled.
			draggedOnto.GetComponent<ItemInfo>().startGetAnimation(onPadlockMoved);
			return true;
		} else if(item.name.Equals("itemMeat") && draggedOnto.name.Equals("switchboxKeyOutOfReach")){
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s13_catandspider1"), null);
			_cat.useBasePosition = false;
			registerDelegate(gameManager, "13catSpiderLook");
			// The cat walks to the catGoSpiderFear point, and catSpiderLook turns it toward the
			// spider when it arrives.
			_cat.gotoPoint(GameObject.Find("catGoSpiderFear").transform.position, false, catSpiderLook);
			GameObject.Find("spiderPrefabFloor").GetComponent<ItemInfo>().playAnimation("move", null, false);
			// Cleared so that an earlier repellent use does not suppress the spider dialogue this
			// time.
			repellentUse = false;
			return true;
		} else if(item.name.Equals("itemSpiderKiller") && draggedOnto.name.Equals("yellowRepellentHere")){
			repellentUse = true;
			// The root's CatTakeKey13 cutscene takes over from here, and repellentUse stays true
			// so a later spiderAnim end skips the cat's lines.
			transform.root.GetComponent<CatTakeKey13>().StartCutScene();
			return true;
		} else if(item.name.Equals("itemScrewdriver") && draggedOnto.name.Equals("redToolboxClosed")){
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("general_open"), null);
			return true;
		}
		return (retval) ? (retval) : (false);
	}
	
	public override void animationEndEvent(GameManager gameManager, GameObject eventObject){
		base.animationEndEvent(gameManager, eventObject);
		// Stage 2 is registered only for the speech that calls catSpiderStage2, which unregisters it.
		if(eventObject.name.Equals("spiderAnim")){
			if(!repellentUse){
				registerDelegate(gameManager, "13catSpiderStage2");
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s13_catandspider2"), catSpiderStage2);
			}
			// The animation is stopped and the floor spider set back to idle on both paths. The
			// null check covers a floor spider that Find no longer returns.
			GameObject.Find("spiderAnim").animation.Stop();
			if(GameObject.Find("spiderPrefabFloor") != null){
				GameObject.Find("spiderPrefabFloor").GetComponent<ItemInfo>().playAnimation("idle", null, false);
			}
		}
	}
	
	public void onPadlockMoved(GameObject item){
		item.GetComponent<ItemInfo>().setActive(false);
		GameObject.Find("switchBoxWindowL").GetComponent<ItemInfo>().setColliderActive(true);
		GameObject.Find("switchBoxWindowR").GetComponent<ItemInfo>().setColliderActive(true);
		// switchesGameEvent only becomes clickable once the grandpa door key is in the inventory.
		if(GameState.getInstance().containsItem("itemKeyGrandpaDoor")){
			GameObject.Find("switchesGameEvent").GetComponent<ItemInfo>().setColliderActive(true);
		}
		unregisterDelegate(transform.root.GetComponent<GameManager>(), "13onPadlockMoved");
	}
	
	public override void eventHit(GameManager gameManager, GameObject eventObject){
		base.eventHit(gameManager, eventObject);
		if(eventObject.name.Equals("switchmain")){
			// turn off light
			Light[] lights = FindObjectsOfType<Light>();
			foreach(Light light in lights){
	            if(light.type == LightType.Point && light.name.Equals("Point light") && light.GetComponent<ItemInfo>() != null){
					light.GetComponent<ItemInfo>().setLightActive(false);
				}
			}
			GameObject.Find("LightMesh_Cone1").GetComponent<ItemInfo>().setRendererActive(false);
			GameObject.Find("LightMesh_Cone2").GetComponent<ItemInfo>().setRendererActive(false);
			eventObject.GetComponent<ItemInfo>().setColliderActive(false);
			// activate new event
			GameObject.Find("unpluggedEvent").GetComponent<ItemInfo>().setColliderActive(true);
			// turn on blinking effect
			GameObject.Find("redBlinkingBulb").GetComponent<BlinkingLight>().blinkingOn = true;
			GameObject.Find("Bulb13").GetComponent<BlinkingLight>().turnOff(false);
			GameObject.Find("Bulb12").GetComponent<BlinkingLight>().turnOff(false);
			// turn on grandpaKey
			GameObject.Find("brokenBulbEvent").GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("itemCandle").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("candleTakeDenyEvent").GetComponent<ItemInfo>().setColliderActive(false);
			// workaround for logic eagle which has changes the order of windows
			if(GameObject.Find("drabinkaBulb").renderer.enabled){
				GameObject.Find("itemKeyGrandpaDoor").GetComponent<ItemInfo>().setColliderActive(true);
				GameObject.Find("areaLamp").GetComponent<ItemInfo>().setColliderActive(true);
			}
		}
		if(eventObject.name.Equals("unpluggedEvent")){
			// Once the grandpa door key is held, the shorter line is chosen.
			if(GameState.getInstance().containsItem("itemKeyGrandpaDoor")){
				transform.root.GetComponent<GUIManager>().setActiveSpeech(
					AndroidStringsReader.GetString("s13_unpluggedshort"), null);
			} else {
				transform.root.GetComponent<GUIManager>().setActiveSpeech(
					AndroidStringsReader.GetString("s13_unplugged"), null);
			}
		}
		if(eventObject.name.Equals("switchboxKeyOutOfReach") || eventObject.name.Equals("switchBoxKeyFake")){
			// Both the real and the fake key object start this dialogue. The name is registered
			// before the first line so the second line, catHelpMeStage2, can be recalled.
			registerDelegate(gameManager, "13catHelpMeStage2");
			transform.root.GetComponent<GUIManager>().setActiveSpeech(
					AndroidStringsReader.GetString("s13_cathelpme1"), catHelpMeStage2);
		}
	}
	
	private void catHelpMeStage2(){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(
					AndroidStringsReader.GetString("s13_cathelpme2"), null);
		unregisterDelegate(transform.root.GetComponent<GameManager>(), "13catHelpMeStage2");
	}
	private void catSpiderLook(){
		// The spider may not exist, for example after onDeactivate destroyed it, so the cat only
		// turns when Find returns one.
		if(GameObject.Find("spider") != null){
			_cat.transform.LookAt(GameObject.Find("spider").transform);
		}
		unregisterDelegate(transform.root.GetComponent<GameManager>(), "13catSpiderLook");
	}
	
	private void catSpiderStage2(){
		// Checked again here because the repellent may have been used between the first line and
		// this callback.
		if(!repellentUse){
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s13_catandspider3"), null);
		}
		unregisterDelegate(transform.root.GetComponent<GameManager>(), "13catSpiderStage2");
	}
	
	/// <summary>
	/// Each activation makes a new spider from the template under spiderPosition; onDeactivate
	/// destroys it.
	/// </summary>
	public override void onActivate (bool locChanged){
		base.onActivate(locChanged);
		if(spiderPrefab == null){
			spiderPrefab = spiderTemplate;
		}
		// put spider
		GameObject spiderPosition = GameObject.Find("spiderPosition");
		// The copy is placed at spiderPosition's position and rotation, and parenting keeps it
		// attached to that anchor.
		spider = (GameObject) Instantiate(spiderPrefab, 
				spiderPosition.transform.position, spiderPosition.transform.rotation);
		spider.transform.parent = spiderPosition.transform;
		// what to do when the light is turn off
		if(GameObject.Find("unpluggedEvent").collider.enabled){
			GameObject.Find("redBlinkingBulb").GetComponent<BlinkingLight>().blinkingOn = true;
			GameObject.Find("Bulb13").GetComponent<BlinkingLight>().turnOff(false);
		}
		// finallyPluggedEvent is enabled by the switches puzzle; once it is set, each of the five
		// diode groups hides child 1 and shows child 0.
		if(GameObject.Find("finallyPluggedEvent").collider.enabled){
			GameObject.Find("diodeGroup1").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("diodeGroup2").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("diodeGroup3").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("diodeGroup4").transform.GetChild(1).gameObject.SetActive(false);
			GameObject.Find("diodeGroup5").transform.GetChild(1).gameObject.SetActive(false);
			
			GameObject.Find("diodeGroup1").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("diodeGroup2").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("diodeGroup3").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("diodeGroup4").transform.GetChild(0).gameObject.SetActive(true);
			GameObject.Find("diodeGroup5").transform.GetChild(0).gameObject.SetActive(true);
		}
		if(GameObject.Find("spiderPrefabFloor") != null){
			GameObject.Find("spiderPrefabFloor").GetComponent<ItemInfo>().playAnimation("idle", null, false);
		}
		// When the fake key's eventBehaviour is "off", the cat key, the fake key and the meat are
		// hidden. The real key item is then shown, if Find still returns it.
		if(GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().eventBehaviour == "off"){
			GameObject.Find("switchBoxKeyCat").GetComponent<ItemInfo>().setRendererActive(false);
			GameObject.Find("switchBoxKeyFake").GetComponent<ItemInfo>().setRendererActive(false);
			GameObject.Find("meatBasement").GetComponent<ItemInfo>().setRendererActive(false);
			if(GameObject.Find("itemSwitchBoxKey") != null){
				GameObject.Find("itemSwitchBoxKey").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			}
		}
	}
	
	/// <summary>
	/// The spider is destroyed, and the red bulb stops blinking while the room is away.
	/// </summary>
	public override void onDeactivate(){
		// destroy spider
		if(spider != null){
			Destroy(spider);
		}
		// This runs unconditionally; onActivate turns blinking back on only while unpluggedEvent's
		// collider is enabled.
		GameObject.Find("redBlinkingBulb").GetComponent<BlinkingLight>().blinkingOn = false;
	}
}
