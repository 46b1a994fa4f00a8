/*
 * Location with two spheres that swing back and forth around their vertical axis every frame. The
 * rest only forwards to the base class and finishes the final cutscene once it has started.
 */
using UnityEngine;

public class Location33 : LocationInfo {
    private UnityEngine.GameObject magSphere = null;
    private UnityEngine.GameObject magSphere2 = null;
    private float rotateSpeed = 10.0f;
    /// <summary>
    /// The small sphere turns four times faster: at 40 degrees per second it covers 0 to 360 in 9
    /// seconds before PingPong sends it back.
    /// </summary>
    private float rotateSpeed2 = 40.0f;

    protected override void internalStart() {
        magSphere = UnityEngine.GameObject.Find("Sphere33");
        magSphere2 = UnityEngine.GameObject.Find("SphereLittle");
    }

    protected override void internalUpdate() {
        // Both spheres are found once in internalStart and used each frame without a null check,
        // so both must exist when the location starts.
        magSphere.transform.rotation = Quaternion.Euler(0, Mathf.PingPong(Time.time * rotateSpeed, 360), 0);
        magSphere2.transform.rotation = Quaternion.Euler(0, Mathf.PingPong(Time.time * rotateSpeed2, 360), 0);
    }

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
        if(UnityEngine.GameObject.Find("finalControl").GetComponent<ItemInfo>().eventBehaviour == "finalStarted") {
            UnityEngine.GameObject.Find("Main Camera").GetComponent<Scene03End>().finishCutscene();
        }
    }

    public override void onDeactivate() {
        base.onDeactivate();
    }
}
