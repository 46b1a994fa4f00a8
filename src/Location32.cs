/*
 * Location whose directional light is only on while it is active. On deactivation it also
 * deactivates bumblebeePrefab if found, and on activation it finishes the final cutscene while
 * finalControl reads "finalStarted".
 */
using UnityEngine;

public class Location32 : LocationInfo {
    public override bool useItem(GameManager gameManager, Sprite item) {
        bool success = base.useItem(gameManager, item);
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
        UnityEngine.GameObject.Find("Directional light").light.enabled = true;
        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
    }

    public override void onDeactivate() {
        base.onDeactivate();
        // GameObject.Find skips inactive objects, so after the first deactivation the bee is no
        // longer found and the null check skips it.
        GameObject bumblebee = UnityEngine.GameObject.Find("bumblebeePrefab");
        if(bumblebee != null) {
            bumblebee.SetActive(false);
        }
        UnityEngine.GameObject.Find("Directional light").light.enabled = false;
    }
}
