/*
 * Alchemy close-up reached from location 31. On activation it lights the fireplace named Fire31
 * whatever firesOff holds, enables the elixir plan and finishes the final cutscene if it has
 * started, and only then calls the base onActivate. The other overrides only forward to the base
 * class.
 */
using UnityEngine;

public class Location31Alchemy : LocationInfo {
    private UnityEngine.GameObject firePlace = null;
    /// <summary>
    /// Must be assigned before activation, since onActivate calls GetComponent on it without a
    /// check.
    /// </summary>
    public UnityEngine.GameObject eliksirPlan = null;

    protected override void internalStart() {
        firePlace = UnityEngine.GameObject.Find("Fire31");
    }

    public override bool useItem(GameManager gameManager, Sprite item) {
        bool success = base.useItem(gameManager, item);
        if(success) {
            return success;
        }
        return false;
    }

    protected override void recallDelegate(string delName) {
        base.recallDelegate(delName);
    }

    public override void eventHit(GameManager gameManager, GameObject eventObject) {
        base.eventHit(gameManager, eventObject);
        MainConsts.DebugLog(eventObject.name);
    }

    public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto) {
        bool success = base.dragItem(gameManager, item, draggedOnto);
        return success;
    }

    public override void onActivate(bool locChanged) {
        if(firePlace != null) {
            firePlace.SetActive(true);
        }
        eliksirPlan.GetComponent<ItemInfo>().setActive(true);
        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
        base.onActivate(locChanged);
    }

    public override void onDeactivate() {
        base.onDeactivate();
    }
}
