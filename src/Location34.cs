/*
 * Basement location whose class serves several location objects, and only the one named
 * location34C owns a rat. A camera light comes on when itemLightStuff is used, and on later
 * activations while itemLightStuffWasClicked is not "off"; it goes off on every deactivation. The
 * rat appears on the first activation only and is hidden on deactivation.
 */
using UnityEngine;

public class Location34 : LocationInfo {
    private GameObject cameraLight;
    private GameObject ratPrefab;
    private bool ratActivated;

    protected override void internalStart() {
        cameraLight = UnityEngine.GameObject.Find("basementLightCamera");
        if(this.gameObject.name == "location34C") {
            // The rat is found while still active and kept, because GameObject.Find cannot find it
            // after SetActive(false).
            this.ratPrefab = UnityEngine.GameObject.Find("ratPrefab");
            this.ratPrefab.SetActive(false);
            this.ratActivated = false;
        }
    }

    protected override void internalUpdate() {
    }

    public override bool useItem(GameManager gameManager, Sprite item) {
        bool success = base.useItem(gameManager, item);
        // The light turns on whatever base.useItem returned, and the method then returns that
        // result.
        if(item.name.Equals("itemLightStuff")) {
            UnityEngine.GameObject lightCameraObject = UnityEngine.GameObject.Find("basementLightCamera");
            if(lightCameraObject != null) {
                lightCameraObject.light.enabled = true;
            }
        }
        
        if(success) {
            return success;
        }
        return false;
    }

    public override void eventHit(GameManager gameManager, GameObject eventObject) {
        base.eventHit(gameManager, eventObject);
        MainConsts.DebugLog(eventObject.name);
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
        // ratActivated stays true after the first showing, so later activations leave the rat
        // hidden.
        if(this.gameObject.name == "location34C" && this.ratPrefab != null && !this.ratActivated) {
            this.ratPrefab.SetActive(true);
            this.ratActivated = true;
        }
        GameObject wasClicked = GameObject.Find("itemLightStuffWasClicked");
        if(wasClicked != null && wasClicked.GetComponent<ItemInfo>().eventBehaviour != "off") {
            this.cameraLight.light.enabled = true;
        }

        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
    }

    public override void onDeactivate() {
        base.onDeactivate();
        // cameraLight comes from internalStart without a check, so basementLightCamera must exist
        // in the scene.
        this.cameraLight.light.enabled = false;
        if(this.gameObject.name == "location34C" && this.ratPrefab != null) {
            this.ratPrefab.SetActive(false);
        }
    }
}
