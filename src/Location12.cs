/*
 * Handles the bulb and door area, with most choices depending on whether the unpluggedEvent
 * collider is enabled. Dragging the ladder onto the drop area reveals either the lamp and door key
 * or a broken-bulb event. The door key opens the way to location 20 only when power is on. Clicks
 * give matching speeches. The exit either shows the sponsor prompt in the demo or removes the
 * candle and changes scene. Activation sets the bulb to off or blinking by the same power check.
 */
using UnityEngine;

public class Location12 : LocationInfo {
	
	public override bool useItem(GameManager gameManager,Sprite item){
		bool success=base.useItem(gameManager,item);
		if(success)return success;
		return false;
	}
	
	public override bool dragItem(GameManager gameManager,Sprite item, GameObject draggedOnto){
		// The base drag runs first, so its TargetItem handling and hints always happen. Its result
		// counts only when neither special case below matches.
		bool success=base.dragItem(gameManager,item,draggedOnto);
		if(item.name=="itemDrabinka"&&draggedOnto.name=="tooHighBulbDropArea"){
			// With unpluggedEvent still enabled, the lamp and door key become clickable. Otherwise
			// the broken-bulb event is enabled instead.
			if(GameObject.Find("unpluggedEvent").collider.enabled){
				GameObject.Find("areaLamp").GetComponent<ItemInfo>().setColliderActive(true);
				GameObject.Find("itemKeyGrandpaDoor").GetComponent<ItemInfo>().setColliderActive(true);
			}
			else{
				GameObject.Find("brokenBulbEvent").GetComponent<ItemInfo>().setColliderActive(true);
			}
			// The ladder drop counts as handled whatever the base returned.
			return true;
		}
		if(item.name=="itemKeyGrandpaDoor"&&draggedOnto.name=="GrandpaDoor"){
			// The door refuses the key while unpluggedEvent is enabled or the DoorBulb2Bulb
			// renderer is hidden. It then shows the unplugged speech, chains endDoorSpeech and
			// returns false.
			if(GameObject.Find("unpluggedEvent").collider.enabled||
			   !GameObject.Find("DoorBulb2Bulb").renderer.enabled){
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_grandpaunplugged"), endDoorSpeech);
				return false;
			}
			// Disabling the door's collider stops further drops on it. The exit collider and both
			// door lights are then switched on.
			draggedOnto.GetComponent<ItemInfo>().setColliderActive(false);
			GameObject.Find("12gotoLocation20").GetComponent<ItemInfo>().setColliderActive(true);
			GameObject.Find("Point lightDoor1").GetComponent<ItemInfo>().setLightActive(true);
			GameObject.Find("Point lightDoor2").GetComponent<ItemInfo>().setLightActive(true);
			return true;
		}
		if(success)return success;
		return false;
	}
	
	public override void eventHit(GameManager gameManager,GameObject eventObject){
		base.eventHit(gameManager,eventObject);
		// GameObject.Find returns null when no active object has that name, so the switches game
		// is enabled only when no Padlock is found.
		if(eventObject.name=="itemKeyGrandpaDoor"&&GameObject.Find("Padlock")==null){
			GameObject.Find("switchesGameEvent").GetComponent<ItemInfo>().setColliderActive(true);
		}
		if(eventObject.name=="grandpaClosedDoorEvent"){
			// Without the key, the closed-door line is shown. With the key but the bulb renderer
			// hidden, the unplugged line is shown, followed by endDoorSpeech. With the key and the
			// bulb showing, nothing is said.
			if(!GameState.getInstance().containsItem("itemKeyGrandpaDoor")){
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_grandpaclosed"), null);
			}
			else if(!GameObject.Find("DoorBulb2Bulb").renderer.enabled){
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_grandpaunplugged"), endDoorSpeech);
			}
		}
		if(eventObject.name=="12gotoLocation20") {
			if(MainConsts.DEMO_BLOCK)
				gameManager.getGUIManager().Messages.showMessage(AndroidStringsReader.GetString("general_sponsor") , backToMenu, gotoWebSite, "btn_close", "general_openwww");
			else{
				// Before the scene changes, the candle is removed from the inventory and its hint
				// runs with a null second argument.
				if(GameState.getInstance().containsItem("itemCandle")){
					GameState.getInstance().removeInventoryItem("itemCandle");
					gameManager.executeHint("itemCandle",null);
				}
				GameState.getInstance().setScene(gameManager,MainConsts.SCENE_GRANDPA_INSIDE_S);
			}
		}
		if(eventObject.name=="tooHighBulbEvent"){
			if(GameObject.Find("unpluggedEvent").collider.enabled){
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_bulbtoohighnopower"), null);
			}
			else{
				transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_bulbtoohigh"), null);
			}
		}
	}

	//DEMOEND procedures
	void gotoWebSite()
	{
		string url="http://studio.example/ferrum_online.php";
		Application.ExternalEval("window.open('"+url+"','_blank')"); 
	}
	void backToMenu()
	{
		transform.root.GetComponent<GUIManager>().skipToMenu(true);
	}

	/// <summary>
	/// Public callback that shows the second unplugged line after the first speech closes.
	/// </summary>
	public void endDoorSpeech(){
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s12_grandpaunplugged2"), null);
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		// The bulb is turned off while unpluggedEvent is enabled and blinks otherwise.
		// onDeactivate stops the blinking.
		if(GameObject.Find("unpluggedEvent").collider.enabled){
			GameObject.Find("Bulb12").GetComponent<BlinkingLight>().turnOff(false);
		}
		else{
			GameObject.Find("Bulb12").GetComponent<BlinkingLight>().blinkingOn=true;
		}
	}

	public override void onDeactivate(){
		base.onDeactivate();
		GameObject.Find("Bulb12").GetComponent<BlinkingLight>().blinkingOn=false;
	}
}
