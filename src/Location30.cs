/*
 * Drives one game location: a druid who collects herbs, an ornamented box, a candle and fireplace,
 * a rotating sphere and a picture puzzle behind a hidden wall. internalStart caches the scene
 * objects. onActivate restores the lights, the druid's visibility and the partial picture sequence
 * from persisted ItemInfo state. internalUpdate spins the sphere, aims the mirror camera and
 * starts a deferred cutscene. Player input arrives through eventHit and dragItem, which read and
 * write counters and flags kept as ItemInfo.eventBehaviour strings on named objects and persist
 * them with Serialize; eventHit also calls into Location31 to move the druid there.
 */
using System;
using UnityEngine;

public class Location30 : LocationInfo {
    /// <summary>
    /// Cached in internalStart with GameObject.Find, which only returns active objects, so these
    /// must be active when the location starts; keeping the references lets later code switch them
    /// back on after SetActive(false).
    /// </summary>
    private UnityEngine.GameObject candle = null;
    private UnityEngine.GameObject firePlace = null;
    private UnityEngine.GameObject druid = null;
    private UnityEngine.GameObject magSphere = null;
    private UnityEngine.GameObject magSphereLight = null;
    /// <summary>
    /// Concatenated eventBehaviour values of the corner pictures clicked so far; onActivate reloads
    /// it from hiddenWall, and eventHit writes it back after every corner click, so progress
    /// survives leaving the location.
    /// </summary>
    private String pictureClicks = null;
    private bool startCS = false;
    /// <summary>
    /// Makes internalUpdate hide the candle and fireplace once, on the first update after
    /// internalStart.
    /// </summary>
    private bool firstUpdate = false;
    /// <summary>
    /// Degrees per second for the sphere's yaw; at 10 a sweep from 0 to 360 takes 36 seconds before
    /// it swings back.
    /// </summary>
    private float rotateSpeed = 10.0f;

    protected override void internalStart() {
        candle = UnityEngine.GameObject.Find("Candle_Holder2_2arms_LIT");
        firePlace = UnityEngine.GameObject.Find("Fire30");
        druid = UnityEngine.GameObject.Find("Female Druid30");
        magSphere = UnityEngine.GameObject.Find("Sphere30");
        magSphereLight = UnityEngine.GameObject.Find("Sphere30Light");
        startCS = false;
        firstUpdate = false;
    }

    protected override void internalUpdate() {
        if(!firstUpdate) {
            candle.SetActive(false);
            firePlace.SetActive(false);
            firstUpdate = true;
        }
        if(magSphere != null) {
            // PingPong keeps the angle between 0 and 360: at Time.time 40 the value 400 folds back
            // to 320, so the sphere turns back and forth instead of spinning on.
            magSphere.transform.rotation = Quaternion.Euler(0, Mathf.PingPong(Time.time * rotateSpeed, 360), 0);
        }
        // Each frame the mirror camera is pointed at the main camera; both are looked up by name
        // every frame.
        Camera cm = GameObject.Find("CameraMirror").camera;
        cm.transform.LookAt(GameObject.Find("Main Camera").transform);

        if(startCS) {
            startCS = false; // We want to start CS OnActivate, but we need CS to run in Update()
            // The cutscene only runs while the Female Druid30StartCS marker exists and is active
            // in the hierarchy; otherwise the flag is simply cleared.
            if(GameObject.Find("Female Druid30StartCS") != null && GameObject.Find("Female Druid30StartCS").activeInHierarchy) {
                Scene03Start startCut = GameObject.Find("Main Camera").GetComponent<Scene03Start>();
                startCut.StartCutScene();
            }
        }
    }

    public override bool useItem(GameManager gameManager, Sprite item) {
        // Adds nothing to the base behaviour: both branches return the base result.
        bool success = base.useItem(gameManager, item);
        if(success) {
            return success;
        }
        return false;
    }

    public override void eventHit(GameManager gameManager, GameObject eventObject) {
        base.eventHit(gameManager, eventObject);
        MainConsts.DebugLog(eventObject.name);
        // herbCounter holds the number of herbs delivered as a decimal string, and Int32.Parse
        // throws a FormatException if it is not numeric. Above 4 the druid says the collection is
        // complete; otherwise the first herb line plays with druidHerb2 passed as the callback for
        // the second line.
        if(eventObject == this.druid) {
            ItemInfo herbCounter = UnityEngine.GameObject.Find("herbCounter").GetComponent<ItemInfo>();
            druid.GetComponent<Animator>().Play("NPCTalking");
            if(Int32.Parse(herbCounter.eventBehaviour) > 4) {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_druidherbcollected"));
            }
else {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s33_druidherb1"), this.druidHerb2);
            }
        }
        // The box has two states, chosen by its eventBehaviour: "openIt", set in dragItem once all
        // ornaments are shown, hands out the whiskey; any other value plays the box cutscene and
        // moves the druid to location 31.
        if(eventObject.name == "ornamentedBox") {
            if(eventObject.GetComponent<ItemInfo>().eventBehaviour == "openIt") {
                // The whiskey is made visible and clickable before moveItemToInventory receives
                // its collider, and the box collider is turned off so the box takes no further
                // hits.
                UnityEngine.GameObject.Find("itemWhiskey").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
                UnityEngine.GameObject.Find("ornamentedBox").GetComponent<ItemInfo>().setColliderActive(false);
                gameManager.moveItemToInventory(UnityEngine.GameObject.Find("itemWhiskey").collider);
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("itemWaterOfLife"));
            } else {
                OrnamentedBox30 box = UnityEngine.GameObject.Find("Main Camera").GetComponent<OrnamentedBox30>();
                box.StartCutScene();
                // druidOnPhase shows the druid in location 31 and stores "31" in druidSelector,
                // which makes onActivate here hide this druid on later visits.
                druid.SetActive(false);
                UnityEngine.GameObject.Find("location31").GetComponent<Location31>().druidOnPhase();
            }
        }
        if(eventObject.name == "LeftDownCornerPic" || eventObject.name == "LeftUpCornerPic" || eventObject.name == "RightDownCornerPic" || eventObject.name == "RightUpCornerPic") {
            // Each corner click appends its eventBehaviour; a field still null from construction
            // concatenates like an empty string.
            pictureClicks += eventObject.GetComponent<ItemInfo>().eventBehaviour;
            // The sequence stays valid while it is a prefix of "23124": "23" passes, but appending
            // "4" gives "234", which fails, shows the wrong message, undoes the hints and starts
            // over from empty.
            if(!"23124".StartsWith(pictureClicks)) {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_picture_wrong"));
                resetPictureHints(gameManager);
                pictureClicks = "";
            }
            // A full match opens the hidden wall, plays its sound and disables the picture area
            // and all four corners, then clears the sequence.
            if("23124" == pictureClicks) {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_picture_ok"));

                UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
                UnityEngine.GameObject.Find("hiddenWall").GetComponent<AudioSource>().PlayDelayed(0);
                UnityEngine.GameObject.Find("areaPicture").GetComponent<ItemInfo>().setColliderActive(false);
                UnityEngine.GameObject.Find("LeftDownCornerPic").GetComponent<ItemInfo>().setColliderActive(false);
                UnityEngine.GameObject.Find("LeftUpCornerPic").GetComponent<ItemInfo>().setColliderActive(false);
                UnityEngine.GameObject.Find("RightDownCornerPic").GetComponent<ItemInfo>().setColliderActive(false);
                UnityEngine.GameObject.Find("RightUpCornerPic").GetComponent<ItemInfo>().setColliderActive(false);
                pictureClicks = "";
            }
            // Whatever remains (a partial sequence, or empty after a reset or a success) is
            // persisted on hiddenWall so onActivate can restore it.
            UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().eventBehaviour = pictureClicks;
            UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().Serialize();
        }
else if(eventObject.name != "areaPicture") {
            if(pictureClicks != "") {
                this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_picture_wrong"));
                resetPictureHints(gameManager);
                UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().eventBehaviour = "";
                UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().Serialize();
            }
            pictureClicks = "";
        }
    }

    /// <summary>
    /// Calls unexecuteHint for five hint names, one per corner picture, with RightUpCornerPic
    /// appearing twice as 1 and 2; used whenever the sequence breaks.
    /// </summary>
    private void resetPictureHints(GameManager gameManager) {
        gameManager.unexecuteHint("RightUpCornerPic1");
        gameManager.unexecuteHint("RightDownCornerPic");
        gameManager.unexecuteHint("LeftUpCornerPic");
        gameManager.unexecuteHint("RightUpCornerPic2");
        gameManager.unexecuteHint("LeftDownCornerPic");
    }

    public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto) {
        bool success = base.dragItem(gameManager, item, draggedOnto);
        // Herbs only count when dropped on this druid. The check runs before the increment, so the
        // fifth herb (counter 4 becomes 5) shows the completion line and makes the ornamented box
        // clickable; a herb on the druid always returns true.
        if(item.name == "itemHerb1" || item.name == "itemHerb2" || item.name == "itemHerb3" || item.name == "itemHerb4" || item.name == "itemHerb5") {
            if(draggedOnto.name == "Female Druid30") {
                ItemInfo herbCounter = UnityEngine.GameObject.Find("herbCounter").GetComponent<ItemInfo>();
                if(Int32.Parse(herbCounter.eventBehaviour) >= 4) {
                    this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_druidherbcollected"));
                    UnityEngine.GameObject.Find("ornamentedBox").GetComponent<ItemInfo>().setColliderActive(true);
                }
                herbCounter.eventBehaviour = (Int32.Parse(herbCounter.eventBehaviour) + 1).ToString();
                herbCounter.Serialize();
                return true;
            }
        } else if(item.name == "itemOrnament1" || item.name == "itemOrnament2" || item.name == "itemOrnament3" || item.name == "itemOrnament4" || item.name == "itemOrnament5") {
            // The box only opens once all five ornament renderers are on, checked after
            // base.dragItem has run; any ornament drop returns the base result whether or not the
            // box opened.
            if(UnityEngine.GameObject.Find("ornament1").renderer.enabled && UnityEngine.GameObject.Find("ornament2").renderer.enabled && UnityEngine.GameObject.Find("ornament3").renderer.enabled && UnityEngine.GameObject.Find("ornament4").renderer.enabled && UnityEngine.GameObject.Find("ornament5").renderer.enabled) {
                UnityEngine.GameObject.Find("CutornamentedBoxBody").GetComponent<ItemInfo>().setActive(false);
                UnityEngine.GameObject.Find("ornamentedBox").GetComponent<ItemInfo>().setRendererAndColliderActive(true);
                // Marks the box so the next eventHit on it takes the whiskey branch.
                UnityEngine.GameObject.Find("ornamentedBox").GetComponent<ItemInfo>().eventBehaviour = "openIt";

                UnityEngine.GameObject.Find("LightWall").particleSystem.Play();
                UnityEngine.GameObject.Find("LightWall").audio.PlayDelayed(0);
                // "on2" is not "off", so onActivate here keeps the candle and fireplace lit, yet
                // it differs from "on", the value Location31.eventHit tests before its light
                // cutscene.
                UnityEngine.GameObject.Find("firesOff").GetComponent<ItemInfo>().eventBehaviour = "on2";
                candle.SetActive(true);
                firePlace.SetActive(true);
                // Also changes location 31: its druid switches animation, and its sphere, sphere
                // light and flare are hidden.
                UnityEngine.GameObject.Find("Female Druid31").GetComponent<Animator>().Play("WizardCombatReadyA");
                UnityEngine.GameObject.Find("Sphere31").GetComponent<ItemInfo>().setRendererAndColliderActive(false);
                UnityEngine.GameObject.Find("Sphere31Light").GetComponent<ItemInfo>().setLightActive(false);
                UnityEngine.GameObject.Find("Flare02").GetComponent<ItemInfo>().setParticlesActive(false);
            }
            return success;
        }
        // Reached for items that are neither herbs nor ornaments, and for herbs dropped anywhere
        // but the druid.
        return false;
    }

    /// <summary>
    /// Callback passed with the first herb line; replays the talking animation and shows the second
    /// line.
    /// </summary>
    private void druidHerb2() {
        druid.GetComponent<Animator>().Play("NPCTalking");
        this.gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s33_druidherb2"));
    }

    public override void onActivate(bool locChanged) {
        base.onActivate(locChanged);
        // Any firesOff value other than "off" counts as lit, including "on2" set when the box
        // opens.
        if(UnityEngine.GameObject.Find("firesOff").GetComponent<ItemInfo>().eventBehaviour != "off") {
            candle.SetActive(true);
            firePlace.SetActive(true);
        }
else {
            candle.SetActive(false);
            firePlace.SetActive(false);
        }
        // The sphere light follows the sphere renderer, so it stays off while the sphere is
        // hidden.
        if(magSphereLight != null && magSphere.renderer.enabled) {
            this.magSphereLight.light.enabled = true;
        }
        // While the start-cutscene marker is active the druid is left alone; otherwise
        // druidSelector decides, and only "30" shows this druid. Unity's implicit bool conversion
        // turns a missing marker into false.
        if(!UnityEngine.GameObject.Find("Female Druid30StartCS") || !UnityEngine.GameObject.Find("Female Druid30StartCS").activeInHierarchy) {
            if(UnityEngine.GameObject.Find("druidSelector").GetComponent<ItemInfo>().eventBehaviour == "30") {
                this.druid.SetActive(true);
            }
else {
                this.druid.SetActive(false);
            }
        }
        startCS = true;
        // Restores the partial picture sequence saved by eventHit.
        pictureClicks = UnityEngine.GameObject.Find("hiddenWall").GetComponent<ItemInfo>().eventBehaviour;
        // While finalControl reads "finalStarted", every activation finishes the Scene03End
        // cutscene.
        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
    }

    public override void onDeactivate() {
        base.onDeactivate();
        // The lights are off whenever the location is inactive; onActivate decides again on
        // return.
        candle.SetActive(false);
        firePlace.SetActive(false);
        if(magSphereLight != null) {
            this.magSphereLight.light.enabled = false;
        }
    }
}
