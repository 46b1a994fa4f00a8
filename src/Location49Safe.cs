/*
 * Safe mini-game: success returns to locationBack and plays the safe's opening animation, with
 * SafeOpened as the callback that switches it to the open idle animation.
 */
using UnityEngine;

public class Location49Safe : LocationInfo {
    public override void eventHit(GameManager gameManager, string eventName) {
        base.eventHit(gameManager, eventName);
        MainConsts.DebugLog(eventName);
        if(eventName == "gameSuccess") {
            gameManager.goToLocation(locationBack, false, changeLocationMoveCamera);
            GameObject.Find("ArchiveSafe").GetComponent<ItemInfo>().playAnimation("safe_opening", SafeOpened);
        }
    }

    /// <summary>
    /// The GameObject argument goes unused; the safe is looked up by name again.
    /// </summary>
    private void SafeOpened(GameObject obj) {
        GameObject.Find("ArchiveSafe").GetComponent<ItemInfo>().playAnimation("safe_idle_open");
    }
}
