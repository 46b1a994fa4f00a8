/*
 * Shared script for several rooms of the flat, with behaviour chosen by GameObject name. It feeds
 * and moves the black cat, unlocks the digital keyboard game and counts collected tokens to open
 * the memory game. It also files notes into the Diary and starts the end cutscene. State that must
 * survive leaving a room is kept on ItemInfo fields such as eventBehaviour and read back in
 * onActivate.
 */
using UnityEngine;

public class Location2x : LocationInfo {
	/// <summary>
	/// Kitchen copy of the cat; onActivate shows it in place of blackCat once the cat has eaten.
	/// </summary>
	public GameObject blackCatKitchen;
	/// <summary>
	/// Seconds until the kitchen cat next switches action. It starts at zero, so the first update
	/// switches at once.
	/// </summary>
	private float catdelayCount = 0.0f;
	public Location2x() : base() {
	}
	
	public override bool useItem(GameManager gameManager, Sprite item){
		bool retval = base.useItem(gameManager, item);
		return ((retval) ? (retval) : ( false ));
	}

    protected override void internalUpdate() {
		// Counts down only while the kitchen cat is active. At zero it toggles nail_pole to play
		// (any other action becomes nail_pole) and restarts at MainConsts.CAT_BORING.
		if(blackCatKitchen != null && blackCatKitchen.activeInHierarchy){
			catdelayCount -= Time.deltaTime;
			if(catdelayCount < 0.0f){
			if(blackCatKitchen.GetComponent<CatControl>().getAction() == CatAction.nail_pole){
				blackCatKitchen.GetComponent<CatControl>().setAction(CatAction.play);
			} else {
				blackCatKitchen.GetComponent<CatControl>().setAction(CatAction.nail_pole);
			}
			catdelayCount = MainConsts.CAT_BORING;
			}
		}
    }

	
	public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto){
		bool retval = base.dragItem(gameManager, item, draggedOnto);
		if(item.name.Equals("itemCatFeeder") && draggedOnto.name.Equals("blackCat")){
			CatControl ac = GameObject.Find("blackCat").GetComponent<CatControl>();
			ItemInfo ii = ac.GetComponent<ItemInfo>();
			ac.setAction(CatAction.eat);
			// eventBehaviour and touchSpeech are serialized so onActivate can restore the eating
			// state when the dining room is entered again.
			ii.eventBehaviour = "eating";
			ii.touchSpeech = "cs2Jad_blacky2";
			ii.Serialize();
		}
		// panel z diodami w mieszkaniu
		if(item.name.Equals("item_diody") && draggedOnto.name.Equals("diodsPanel")){
			// digitalKeyboardGame opens only if digitalKeyboard's collider is already off, which
			// Location2xMemory sets on success. That success does the reverse check on
			// diodsPanel's collider.
			if(!GameObject.Find("digitalKeyboard").collider.enabled){
				GameObject.Find("digitalKeyboardGame").GetComponent<ItemInfo>().setColliderActive(true);
			}
		}
		return ((retval) ? (retval) : ( false ));
	}
	
	public override void eventHit(GameManager gameManager, GameObject eventObject){
		base.eventHit(gameManager, eventObject);
		MainConsts.DebugLog(eventObject.name);
		if(eventObject.name.Equals("20gotoLocation12")){
			GameState.getInstance().setScene(gameManager, MainConsts.SCENE_GRANDPA_CORRIDOR_S);
		}
        if (eventObject.name.Equals("item_zetonFiolet") || eventObject.name.Equals("item_zetonZolty")
            || eventObject.name.Equals("item_zetonBiel") || eventObject.name.Equals("itemAsKier") || eventObject.name.Equals("itemAsPik"))
        {
            // Counts how many of the five tokens and aces are held. Any four are enough: for
            // example, three tokens and one ace give 4 and open location2xMemory.
            int counter = 0;
            if (GameState.getInstance().containsItem("item_zetonFiolet")){
                counter ++;
            }
            if (GameState.getInstance().containsItem("item_zetonZolty"))
            {
                counter++;
            }
            if (GameState.getInstance().containsItem("item_zetonBiel"))
            {
                counter++;
            }
            if (GameState.getInstance().containsItem("itemAsKier"))
            {
                counter++;
            }
            if (GameState.getInstance().containsItem("itemAsPik"))
            {
                counter++;
            }
            if (counter >= 4)
            {
                gameManager.goToLocation(GameObject.Find("location2xMemory"), false, null);
            }
        }
        if (eventObject.name.Equals("notatkaDziadka1"))
        {
            // Each note adds a diary page and hides itself. Only the fourth passes onNoteRead,
            // which starts the end cutscene.
            Diary.getInstance().addTextWithDiaryPageMsg("note",
                    gameManager, "txt_note_title_1", "txt_note_cnt_1");
            GameObject.Find("notatkaDziadka1").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
        }
        if (eventObject.name.Equals("notatkaDziadka2"))
        {
            Diary.getInstance().addTextWithDiaryPageMsg("note",
                    gameManager, "txt_note_title_2", "txt_note_cnt_2");
            GameObject.Find("notatkaDziadka2").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
        }
        if (eventObject.name.Equals("notatkaDziadka3"))
        {
            Diary.getInstance().addTextWithDiaryPageMsg("note",
                    gameManager, "txt_note_title_3", "txt_note_cnt_3");
            GameObject.Find("notatkaDziadka3").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
        }
        if (eventObject.name.Equals("notatkaDziadka4"))
        {
            Diary.getInstance().addTextWithDiaryPageMsg("note",
                    gameManager, "txt_note_title_4", "txt_note_cnt_4", onNoteRead);
            GameObject.Find("notatkaDziadka4").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
        }
        if (eventObject.name.Equals("fakeEnd"))
        {
            GameObject.Find("Main Camera").GetComponent<Scene02End>().StartCutScene();
        }
	}

    private void onNoteRead() {
        GameObject.Find("Main Camera").GetComponent<Scene02End>().StartCutScene();
    }
	
	public override void eventHit(GameManager gameManager, string eventName){
		base.eventHit(gameManager, eventName);
		MainConsts.DebugLog(eventName);
		// Several HOP locations share this method, so the fourth note is revealed only for
		// pokojPracowniaHOP. Both listed HOP names then return to locationBack.
		if(eventName.Equals("gameSuccess") && name.Equals("pokojPracowniaHOP")){
            GameObject.Find("notatkaDziadka4").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		}
		if(eventName.Equals("gameSuccess")){
			// zabawka nie jest traktowana jako event behaviour welizte wiec zrobione na twardo
			if(name.Equals("pokojPracowniaHOP") || name.Equals("pokojSalon2HOP")) {
				gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
			}
		}
	}

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
		if(name.Equals("pokojJadalnia")){
			GameObject blackCat = GameObject.Find("blackCat");
			if(blackCat != null){
				CatControl ac = blackCat.GetComponent<CatControl>();
				ItemInfo ii = blackCat.GetComponent<ItemInfo>();
				// Reapplies the eat action and touch speech when the serialized eventBehaviour
				// says the cat is eating.
				if(ii.eventBehaviour == "eating"){
					ac.setAction(CatAction.eat);
					ii.touchSpeech = "cs2Jad_blacky2";
				}
			}
		}
		if (name.Equals("pokojKuchnia") || name.Equals("pokojJadalnia")){
			GameObject blackCat = GameObject.Find("blackCat");
			// The kitchen cat replaces blackCat when the cat has eaten or blackCat is not found,
			// but only while salon2hopStartEvent's collider is disabled. FallenCupboard then
			// becomes clickable.
			if(blackCat == null || blackCat.GetComponent<ItemInfo>().eventBehaviour == "eating"){
				if(!GameObject.Find("salon2hopStartEvent").collider.enabled){
					if(blackCatKitchen != null){
						blackCatKitchen.GetComponent<ItemInfo>().setActive(true);
						if(blackCat != null){
							blackCat.GetComponent<ItemInfo>().setActive(false);
						}
						if(GameObject.Find("FallenCupboard") != null){
							GameObject.Find("FallenCupboard").GetComponent<ItemInfo>().setColliderActive(true);
						}
					}
				}
			}
		}
        if (name.Equals("pokojKorytarz")) {
            Diary.getInstance().addText("obj",
                transform.root.GetComponent<GameManager>(), 
                "txt_obj_title_2", "txt_obj_cnt_2", true);
        }
        // Runs for every room that uses this script: a fourth note whose eventBehaviour is
        // "finalStarted" restarts the end cutscene on entry.
        ItemInfo dii = GameObject.Find("notatkaDziadka4").GetComponent<ItemInfo>();
		if(dii.eventBehaviour == "finalStarted"){
            GameObject.Find("Main Camera").GetComponent<Scene02End>().StartCutScene();
		}
    }
}
