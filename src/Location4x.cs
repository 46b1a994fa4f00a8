/*
 * Scene logic for the locations that share this class. Each handler runs the base LocationInfo
 * behaviour and then matches the event object's, dragged item's or this location's GameObject name
 * against fixed names. A match toggles colliders or renderers, writes diary entries, shows
 * speeches, starts cutscenes or changes location. Handlers pass state to each other through scene
 * objects found by name, whether those objects can still be found, and their
 * ItemInfo.eventBehaviour strings, which onActivate reads to finish cutscenes that were already
 * started.
 */
using UnityEngine;


/// <summary>
/// 4x lokacja: Archiwum.
/// </summary>

public class Location4x : LocationInfo {

	
	public Location4x() :base() {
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
		
		// The result always equals the base result: true is passed straight back and false falls
		// through to false, so no item uses are added here.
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
	
		if(eventObject.name == "crateOnTrap") {
			eventObject.GetComponent<Dogs41>().StartCutScene();
		}

		// Objective txt_obj_title_5 is switched to its 5a content by removing it and adding it
		// again, and a note page is added with a diary message.
		if (eventObject.name == "itemArchiveFiles") {
			Diary.getInstance().removeText("obj", gameManager, "txt_obj_title_5");
			Diary.getInstance().addText("obj", gameManager, "txt_obj_title_5", "txt_obj_cnt_5a", false);

			Diary.getInstance().addTextWithDiaryPageMsg("note", gameManager, "txt_note_title_7", "txt_note_cnt_7");
		}

		// GameObject.Find returns only active objects, so the speech plays while itemArchiveFiles
		// is still active in the scene, and the cutscene starts once it is gone or inactive.
		if(eventObject.name == "seniorDoorClosed2") {
			if (GameObject.Find("itemArchiveFiles") != null) {
				gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById("s4b_seniorClosedOpenNotTrus");
			} else {
				GameObject.Find("Main Camera").GetComponent<LagrangeSeniorSpeech>().StartCutScene();
			}
		}

		if(eventObject.name == "noteLagrange") {
			Diary.getInstance().addTextWithDiaryPageMsg("note", gameManager, "txt_note_title_5", "txt_note_cnt_5");
		}

		if(eventObject.name == "itemDiaryOfArtur") {
			Diary.getInstance().addTextWithDiaryPageMsg("note", gameManager, "txt_note_title_6", "txt_note_cnt_6");
		}

		// Leaving through this exit while itemArchiveFiles is still findable clears the startSafe
		// hint.
		if (eventObject.name == "49gotoLocation4a" && GameObject.Find("itemArchiveFiles") != null) {
			gameManager.unexecuteHint("startSafe");
		}

		if(eventObject.name == "fakeEnd") {
            GameState.getInstance().setScene(gameObject.transform.root.GetComponent<GameManager>(), MainConsts.SCENE_ZEPPELIN_S);
        }

	}

	/// <summary>
	/// inne eventy
	/// </summary>
	public override void eventHit(GameManager gameManager, string eventName) {

		//dodatkowe eventy
		base.eventHit(gameManager, eventName);

		MainConsts.DebugLog(eventName);

        // gameSuccess is handled by whichever minigame location this instance is. For
        // location40HOP the pills are made visible and clickable before their collider is handed
        // to moveItemToInventory, and then control returns to locationBack.
        if (eventName == "gameSuccess" && gameObject.name == "location40HOP") {
            GameObject.Find("itemPills").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			GameObject.Find("areaWindow").GetComponent<ItemInfo>().setColliderActive(true);
            gameManager.moveItemToInventory(GameObject.Find("itemPills").collider);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
        }

		if (eventName == "gameSuccess" && gameObject.name == "location4cHOP") {
			GameObject.Find("LockerHenryDoor").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("passwordNotePad").GetComponent<ItemInfo>().setColliderActive(true);
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
        }

	}

	/// <summary>
	/// The branches below only add side effects. The base call runs after them, and its result is
	/// always the value returned.
	/// </summary>
	public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto) {

		if(item.name == "itemHat_multi5" && draggedOnto.name == "LagrangeJr1") {

			Diary.getInstance().addText("obj", gameManager, "txt_obj_title_5", "txt_obj_cnt_5", true);


		}
		if(item.name == "itemWrench" && draggedOnto.name == "generatorEvent") {
			
			gameManager.executeHint(draggedOnto.name, item.name);

			gameManager.goToLocation(GameObject.Find("location43FotoCables"), false, null);
			
		}

		// Using the rope on the balcony disables the balcony's collider and shows lineOnBalc. The
		// path to 4d opens only if lineOnBalc's eventBehaviour already reads armGloveUsed.
		// Otherwise the s4e_lina string is spoken and this method does not open the path.
		if(item.name == "itemLina" && draggedOnto.name == "Balkon") {
			GameObject.Find("Balkon").GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("lineOnBalc").GetComponent<ItemInfo>().setRendererActive(true);

            if (GameObject.Find("lineOnBalc").GetComponent<ItemInfo>().eventBehaviour == "armGloveUsed") {
				GameObject.Find("4egotoLocation4d").GetComponent<ItemInfo>().setColliderActive(true);
            } else {
				gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s4e_lina"));
            }
		}

		if(item.name == "itemDiaryOfArtur" && draggedOnto.name == "LagrangeSr") {
			GameObject.Find("Main Camera").GetComponent<LagrangeSrAndJr>().StartCutScene();
		}
		
		
		return base.dragItem(gameManager, item, draggedOnto);
	}

	public override void onActivate(bool locChanged) {
		base.onActivate(locChanged);

		// The paywall scene is requested when PAYWALL is set and the game state has not disabled
		// it, but the rest of this method still runs.
		if(MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled()) {
			GameState.getInstance().setScene(gameObject.transform.root.GetComponent<GameManager>(), MainConsts.SCENE_PAYWALL);
		}
		
		if(gameObject.name == "location48a" && GameObject.Find("itemArchiveFiles") != null) {
			GameObject.Find("startSafe").GetComponent<ItemInfo>().setColliderActive(true);
		}

		if(gameObject.name == "location40") {
			Diary.getInstance().addText("obj", gameObject.transform.root.GetComponent<GameManager>(), "txt_obj_title_4", "txt_obj_cnt_4", true);
		}
		
		if(gameObject.name == "location46") {
			Diary.getInstance().addText("info", gameObject.transform.root.GetComponent<GameManager>(), "txt_info_title_4", "txt_info_cnt_4", true);
			Diary.getInstance().addText("info", gameObject.transform.root.GetComponent<GameManager>(), "txt_info_title_5", "txt_info_cnt_5", true);
		}

		// An empty lastClipPlayed means no clip has been recorded. Otherwise that clip is played
		// again on every activation.
		GameObject archSafe = GameObject.Find("ArchiveSafe");
		if(archSafe.GetComponent<ItemInfo>().lastClipPlayed() != string.Empty) {
			archSafe.GetComponent<ItemInfo>().playAnimation(archSafe.GetComponent<ItemInfo>().lastClipPlayed(), null, false);
		}

		if(GameObject.Find("LagrangeSr").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
			GameObject.Find("Main Camera").GetComponent<LagrangeSrAndJr>().finishCutscene();
		}

		// crateOnTrap is checked for existence first. While its eventBehaviour is crateStarted,
		// each activation finishes the Dogs41 cutscene and hides the crate's renderer.
		if(GameObject.Find("crateOnTrap") != null && GameObject.Find("crateOnTrap").GetComponent<ItemInfo>().eventBehaviour == "crateStarted") {
			GameObject.Find("crateOnTrap").GetComponent<Dogs41>().finishCutscene();
			GameObject.Find("crateOnTrap").GetComponent<ItemInfo>().setRendererActive(false);
		}

	}
	
	public override void onDeactivate() {
		base.onDeactivate();	
	}
	
}
