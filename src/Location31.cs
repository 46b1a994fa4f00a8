/*
 * Handles the location where a second druid gathers light: spheres and a staff given to her raise
 * a persisted lightCounter, whiskey starts a cutscene, and a mortar leads to the alchemy location.
 * onActivate sets the fireplace from firesOff and the druid's visibility from druidSelector, which
 * Location30 switches to this druid through druidOnPhase. Counters and flags are
 * ItemInfo.eventBehaviour strings on named objects, persisted with Serialize.
 */
using System;
using UnityEngine;

public class Location31 : LocationInfo {
    private UnityEngine.GameObject firePlace = null;
    private UnityEngine.GameObject druid = null;
    /// <summary>
    /// Public so they can be assigned outside this class; the first sphere delivery makes the
    /// sphere in location 30 visible.
    /// </summary>
    public UnityEngine.GameObject magSphere30 = null;
    public UnityEngine.GameObject magSphere30Light = null;

    protected override void internalStart() {
        // The fireplace may be absent from the scene, so every use of it is null-checked.
        firePlace = UnityEngine.GameObject.Find("Fire31");
        if(firePlace != null) {
            firePlace.SetActive(false);
        }
        druid = UnityEngine.GameObject.Find("Female Druid31");
    }

    public override bool useItem(GameManager gameManager, Sprite item) {
        bool success = base.useItem(gameManager, item);
        if(success) {
            return success;
        }
        return false;
    }

    /// <summary>
    /// A recall under the name registered in dragItem starts the whiskey cutscene again.
    /// </summary>
    protected override void recallDelegate(string delName) {
        base.recallDelegate(delName);
        if(delName == "31aliceWhiskey") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<AliceWhiskey31>().StartCutScene();
        }
    }

    public override void eventHit(GameManager gameManager, GameObject eventObject) {
        base.eventHit(gameManager, eventObject);
        MainConsts.DebugLog(eventObject.name);
        // The first test wins: with firesOff exactly "on" the light cutscene plays; otherwise the
        // druid's line depends on lightCounter, one line below 2 and another at 2 or more.
        if(eventObject == this.druid && UnityEngine.GameObject.Find("firesOff").GetComponent<ItemInfo>().eventBehaviour == "on") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<AliceLight31>().StartCutScene();
        } else if(eventObject == this.druid) {
            ItemInfo lightCounter = UnityEngine.GameObject.Find("lightCounter").GetComponent<ItemInfo>();
            if(Int32.Parse(lightCounter.eventBehaviour) < 2) {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_alice_lighting"), null, MainConsts.color_hero, MainConsts.style_hero, true);
            } else {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_alice_wl"), null, MainConsts.color_hero, MainConsts.style_hero, true);
            }
        }
        if(eventObject.name == "alchemyStart") {
            // The mortar must exist and be clickable; the start area then disables its own
            // collider before switching to the alchemy location.
            if(UnityEngine.GameObject.Find("AlchemyMortar") != null && UnityEngine.GameObject.Find("AlchemyMortar").collider.enabled) {
                eventObject.GetComponent<ItemInfo>().setColliderActive(false);
                gameManager.goToLocation(UnityEngine.GameObject.Find("location31Alchemy"));
            }
        }
    }

    public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto) {
        bool success = base.dragItem(gameManager, item, draggedOnto);
        // Only the first sphere also unlocks the route to location 30 by swapping the enabled and
        // disabled path colliders; it then also goes through the counter block below.
        if(item.name == "itemSphere1" && draggedOnto.name == "Female Druid31") {
            this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s31_alice_firstsphere"));
            magSphere30.GetComponent<ItemInfo>().setRendererAndColliderActive(true);
            UnityEngine.GameObject.Find("31gotoLocation30").GetComponent<ItemInfo>().setColliderActive(true);
            UnityEngine.GameObject.Find("31gotoLocation30Disabled").GetComponent<ItemInfo>().setColliderActive(false);
        }
        // Every sphere or staff given to the druid raises lightCounter by one. The check runs before
        // the increment, so the third item (counter 2 becomes 3) opens the path to location 34.
        if((item.name == "itemSphere1" || item.name == "itemSphere2" || item.name == "itemStaffOfLight") && draggedOnto.name == "Female Druid31") {
            ItemInfo lightCounter = UnityEngine.GameObject.Find("lightCounter").GetComponent<ItemInfo>();
            if(Int32.Parse(lightCounter.eventBehaviour) >= 2) {
                // The callback druidLight2 shows the second line after the first one closes.
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_druidlightcollected1"), this.druidLight2);
                UnityEngine.GameObject.Find("32gotoLocation34").GetComponent<ItemInfo>().setColliderActive(true);
                UnityEngine.GameObject.Find("32gotoLocation34Disabled").GetComponent<ItemInfo>().setColliderActive(false);
                UnityEngine.GameObject.Find("areaGardenUp").GetComponent<ItemInfo>().setColliderActive(false);
            }
            lightCounter.eventBehaviour = (Int32.Parse(lightCounter.eventBehaviour) + 1).ToString();
            lightCounter.Serialize();
            return true;
        } else if(item.name == "itemWhiskey" && draggedOnto.name == "Female Druid31") {
            this.registerDelegate(gameManager, "31aliceWhiskey");
            UnityEngine.GameObject.Find("Main Camera").GetComponent<AliceWhiskey31>().StartCutScene();
            return true;
        }
        // Any other drop returns the base result.
        return success;
    }

    private void druidLight2() {
        this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_druidlightcollected2"));
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
        if(firePlace != null) {
            if(UnityEngine.GameObject.Find("firesOff").GetComponent<ItemInfo>().eventBehaviour != "off") {
                firePlace.SetActive(true);
            }
else {
                firePlace.SetActive(false);
            }
        }
        // "off" leaves the druid's current state untouched; "31" shows her, and any other value,
        // such as "30", hides her.
        if(UnityEngine.GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour != "off") {
            if(UnityEngine.GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour == "31") {
                this.druid.SetActive(true);
            }
else {
                this.druid.SetActive(false);
            }
        }
        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
    }

    public override void onDeactivate() {
        base.onDeactivate();
        if(firePlace != null) {
            firePlace.SetActive(false);
        }
    }

    /// <summary>
    /// Called from Location30 when the druid leaves there; the stored "31" makes the onActivate of
    /// both locations agree on where she is.
    /// </summary>
    public void druidOnPhase() {
        this.druid.SetActive(true);
        UnityEngine.GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour = "31";
        UnityEngine.GameObject.Find("druidSelector").GetComponent<ItemInfo>().Serialize();
    }
}
