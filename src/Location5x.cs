/*
 * Scene logic for the locations that share this class. Handlers run the base behaviour, then match
 * object, item or location names to toggle colliders and particles, add diary entries, show
 * speeches and start cutscenes. The two buttons' state is derived from the last clip each one
 * played, so it is read fresh on every press. onActivate uses eventBehaviour markers to run a
 * one-time cutscene and to finish cutscenes already started.
 */
using UnityEngine;
using System;


/// <summary>
/// 5x lokacja: Zeppelin.
/// </summary>

public class Location5x : LocationInfo {

	
	public Location5x() :base() {
	}
	
	// Use this for initialization
	protected override void internalStart() {


	}
	
	// Update is called once per frame
	protected override void internalUpdate () {
	
	
	}
	
	/// <summary>
	/// Uzywanie itemow
	/// </summary>
	public override bool useItem(GameManager gameManager, Sprite item) {
		
		// The result equals the base result, so no item uses are added here.
		bool ret = base.useItem(gameManager, item);
		
		if(ret) {
			return ret;
		}

		return false;
		
	}


	/// <summary>
	/// inne eventy
	/// </summary>
	public override void eventHit(GameManager gameManager, GameObject eventObject) {

		//dodatkowe eventy
		base.eventHit(gameManager, eventObject);
		
		MainConsts.DebugLog(eventObject.name);

        if (eventObject.name == "planeRoofControl") {
			eventObject.GetComponent<PlaneFlight>().StartCutScene();
		}
		
		// A button counts as pressed when its last clip is s53_buttonPressRed for red or
		// s53_buttonPress for blue. The clicked button is read from eventObject and the other is
		// found by name. While either valve collider is enabled, Valves52 is made clickable only
		// when red is pressed and blue is not, and Valves52Fake in every other case. For example,
		// red alone gives Valves52 on and Fake off, and both pressed gives Valves52 off and Fake
		// on.
		if(eventObject.name == "ButtonRed" || eventObject.name == "ButtonBlue") {

			bool redButton;
			bool blueButton;
			if(eventObject.name == "ButtonRed") {
				redButton = eventObject.GetComponent<ItemInfo>().lastClipPlayed().CompareTo("s53_buttonPressRed") == 0;
				blueButton = GameObject.Find("ButtonBlue").GetComponent<ItemInfo>().lastClipPlayed().CompareTo("s53_buttonPress") == 0;
			} else {
				redButton = GameObject.Find("ButtonRed").GetComponent<ItemInfo>().lastClipPlayed().CompareTo("s53_buttonPressRed") == 0;
				blueButton = eventObject.GetComponent<ItemInfo>().lastClipPlayed().CompareTo("s53_buttonPress") == 0;
			}

			GameObject.Find("LittleSteam").GetComponent<ItemInfo>().setParticlesActive(redButton);
			GameObject.Find("BigSteam").GetComponent<ItemInfo>().setParticlesActive(redButton && blueButton);
			if(GameObject.Find("Valves52").collider.enabled || GameObject.Find("Valves52Fake").collider.enabled) {
				GameObject.Find("Valves52").GetComponent<ItemInfo>().setColliderActive(redButton && !blueButton);
				GameObject.Find("Valves52Fake").GetComponent<ItemInfo>().setColliderActive(!redButton || blueButton);
			}

			// The colliders are read after that update, and the update asks for Valves52Fake to be
			// on whenever both buttons are pressed. The crate-fall cutscene therefore starts here
			// only when the update was skipped because both colliders were already off.
			if(redButton && blueButton && !GameObject.Find("Valves52").collider.enabled && !GameObject.Find("Valves52Fake").collider.enabled) {
				GameObject.Find("Main Camera").GetComponent<S52CrateFall>().StartCutScene();
			}

		}

		if(eventObject.name == "fakeFall") {
			GameObject.Find("Main Camera").GetComponent<S52CrateFall>().StartCutScene();
		}
		
		if(eventObject.name == "itemScientistNote1") {
			Diary.getInstance().addTextWithDiaryPageMsg("note", gameManager, "txt_note_title_8", "txt_note_cnt_8");
			GameObject.Find("itemScientistNote1").GetComponent<ItemInfo>().setRendererAndColliderActive(false);

			GameObject.Find("robotControl").GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("robotControlOn").GetComponent<ItemInfo>().setColliderActive(true);
		}
		
		if(eventObject.name == "controlGrandpa") {
			gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s55_grandpa7");
		}

		if(eventObject.name == "finishGameEvent") {
			// The final cutscene starts only while bombonSteamFactory is still findable; otherwise
			// the s50_notFinished speech is shown. ArrowEnd below starts the same cutscene without
			// this check.
			if(GameObject.Find("bombonSteamFactory") != null) {
				GameObject.Find("plane4Control").GetComponent<theFinalScene>().StartCutScene();
			} else {
				gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s50_notFinished");
			}
		}

		if(eventObject.name == "ArrowEnd") {
            GameObject.Find("plane4Control").GetComponent<theFinalScene>().StartCutScene();
		}
		
	}
	
	/// <summary>
	/// inne eventy
	/// </summary>
	public override void eventHit(GameManager gameManager, string eventName) {

		//dodatkowe eventy
		base.eventHit(gameManager, eventName);

		MainConsts.DebugLog(eventName);

        if (eventName == "gameSuccess" && gameObject.name == "location5xDigitalKeyboard") {
			GameObject.Find("50goto53").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("50goto53Disabled").GetComponent<ItemInfo>().setColliderActive(false);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
        }
        if (eventName == "gameSuccess" && gameObject.name == "location53PuzzleGame") {
			GameObject.Find("gearsMachineOff").GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("gearsMachine").GetComponent<ItemInfo>().setColliderActive(true);
			Diary.getInstance().addTextWithDiaryPageMsg("note", gameManager, "txt_note_title_9", "txt_note_cnt_9");
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
        }

	}

	/// <summary>
	/// Putting the wheel on the docked plane only changes that plane's touchSpeech and serializes
	/// it. The base result is returned in every case.
	/// </summary>
	public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto) {

		if(draggedOnto.name == "PlaneNo4Docked" && item.name == "itemLittleWheel") {
            draggedOnto.GetComponent<ItemInfo>().touchSpeech = "s50a_plane1";
			draggedOnto.GetComponent<ItemInfo>().Serialize();
		}

		return base.dragItem(gameManager, item, draggedOnto);
	}

	public override void onActivate(bool locChanged) {
		base.onActivate(locChanged);

		if(MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled()) {
			GameState.getInstance().setScene(gameObject.transform.root.GetComponent<GameManager>(), MainConsts.SCENE_PAYWALL);
		}

		// In a component, name is the GameObject's name. The empty marker makes this a first-visit
		// step: it is set to speachOnly and serialized before the cutscene starts, so later
		// activations skip it.
		if(name == "location55" && GameObject.Find("controlGrandpa").GetComponent<ItemInfo>().eventBehaviour == string.Empty) {
			GameObject.Find("controlGrandpa").GetComponent<ItemInfo>().eventBehaviour = "speachOnly";
			GameObject.Find("controlGrandpa").GetComponent<ItemInfo>().Serialize();
			GameObject.Find("Main Camera").GetComponent<S55GrandpaFound>().StartCutScene();
		}

		// GameObject.Find stops returning Steam once it is inactive, so the null check skips this
		// step on later activations.
		if(name != "location5st" && GameObject.Find("Steam") != null) {
			GameObject.Find("Steam").SetActive(false);
		}

		// On every activation where one of these markers is set, finishCutscene is called on the
		// matching cutscene component.
		if(GameObject.Find("industrialFall").GetComponent<ItemInfo>().eventBehaviour == "crateFallen") {
			GameObject.Find("Main Camera").GetComponent<S52CrateFall>().finishCutscene();
		}

		if(GameObject.Find("finishGameEvent").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
			GameObject.Find("plane4Control").GetComponent<theFinalScene>().finishCutscene();
		}

	}
	
	public override void onDeactivate() {
		base.onDeactivate();	
	}
	
}
