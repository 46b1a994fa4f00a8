/*
 * Cable mini-game for a wind turbine: success returns to locationBack, shows the real propeller in
 * place of its fake, and moves the clickable collider from the fake ElectricGalka to the real one.
 * Activation turns off the areaGenerator collider.
 */
using UnityEngine;

public class Location43FotoCables : LocationInfo {
    public override void eventHit(GameManager gameManager, string eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
            GameObject.Find("WindTurbinePropeller").GetComponent<ItemInfo>().setRendererActive(true);
            GameObject.Find("WindTurbinePropellerFake").GetComponent<ItemInfo>().setRendererActive(false);
            GameObject.Find("ElectricGalka").GetComponent<ItemInfo>().setColliderActive(true);
            GameObject.Find("ElectricGalkaFake").GetComponent<ItemInfo>().setColliderActive(false);
        }
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
        UnityEngine.GameObject.Find("areaGenerator").GetComponent<ItemInfo>().setColliderActive(false);
    }
}
