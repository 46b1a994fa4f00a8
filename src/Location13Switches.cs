/*
 * Sub-location for the switches puzzle. On gameSuccess it restores the lighting the main switch
 * turned off and stops the red blinking. It enables finallyPluggedEvent, so Location13 shows the
 * powered diodes on later visits. It also closes the switches event and shows the candle holder.
 * onActivate disables unpluggedEvent, so the parent room no longer restarts the blinking bulb.
 */
using UnityEngine;

public class Location13Switches : LocationInfo {
	public Location13Switches() : base() {
	}
	
	public override void eventHit(GameManager gameManager, string eventName){
		base.eventHit(gameManager, eventName);
		MainConsts.DebugLog(eventName);
		if(eventName.Equals("gameSuccess")){
			// turn on light
			Light[] lights = FindObjectsOfType<Light>();
			foreach(Light light in lights){
	            if(light.type == LightType.Point && light.name.Equals("Point light") && light.GetComponent<ItemInfo>() != null){
					light.GetComponent<ItemInfo>().setLightActive(true);
				}
			}
			GameObject.Find("LightMesh_Cone1").GetComponent<ItemInfo>().setRendererActive(true);
			GameObject.Find("LightMesh_Cone2").GetComponent<ItemInfo>().setRendererActive(true);
			GameObject.Find("redBlinkingBulb").GetComponent<BlinkingLight>().blinkingOn = false;
			GameObject.Find("Bulb13").GetComponent<BlinkingLight>().turnOn(false);
			GameObject.Find("Bulb13").GetComponent<BlinkingLight>().turnOn(false);
			GameObject.Find("redBlinkingBulb").GetComponent<BlinkingLight>().turnOff(false);
			GameObject.Find("finallyPluggedEvent").GetComponent<ItemInfo>().setColliderActive(true);
			// off switches
			GameObject.Find("switchesGameEvent").GetComponent<ItemInfo>().setColliderActive(false);
			// open candle
			GameObject.Find("offCandleholder").GetComponent<ItemInfo>().setRendererActive(true);
			GameObject.Find("offCandle").GetComponent<ItemInfo>().setRendererActive(true);
			GameObject.Find("CameraCandle").GetComponent<ItemInfo>().setLightActive(false);
			// candle needed
			if(GameState.getInstance().containsItem("itemCandle")){
				GameState.getInstance().removeInventoryItem("itemCandle");
				gameManager.executeHint("itemCandle", null);
			}
			gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
		}
	}
	
	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		GameObject.Find("unpluggedEvent").GetComponent<ItemInfo>().setColliderActive(false);
	}
}
