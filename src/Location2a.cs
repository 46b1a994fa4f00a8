/*
 * Runs a dreamlike location: every frame it spins rotateItems and cycles the camera background
 * colour. On entering location2a0, two speeches play in order, and the end of the second moves to
 * location2a0HOP. gameSuccess in that sub-location switches to the sorceress scene.
 */
using UnityEngine;

public class Location2a : LocationInfo {
    private GameObject rotObjects;
    private GameObject mainCam;
    private GameObject lightD;
    /// <summary>
    /// Rotation speed of rotateItems, in degrees per second.
    /// </summary>
    private float rotateSpeed = 15.0f;
	public Location2a() : base() {
	}
	
	public override bool useItem(GameManager gameManager, Sprite item){
		bool retval = base.useItem(gameManager, item);
		return ((retval) ? (retval) : ( false ));
	}

    /// <summary>
    /// The objects are looked up once here; internalUpdate skips any that Find did not return.
    /// </summary>
    protected override void internalStart() {
        rotObjects = GameObject.Find("rotateItems");
        mainCam = GameObject.Find("Main Camera");
        lightD = GameObject.Find("Directional light");
    }

    protected override void internalUpdate() {
        if (rotObjects != null)
        {
            // Mathf.Repeat keeps the angle in [0, 360): at 30 s, 30 × 15 = 450 becomes 90 degrees.
            rotObjects.transform.rotation = Quaternion.Euler(
                0, Mathf.Repeat(Time.time * rotateSpeed, 360.0f), 0);
        }
        if(mainCam != null){
            // Each channel ping-pongs on its own period: red 0.2 to 0.5 over 17.4 s, green 0.23 to
            // 0.53 over 7.8 s, blue 0 to 0.8 over 11.2 s.
            mainCam.camera.backgroundColor =
                new Color(
                    0.2f + Mathf.PingPong(Time.time / 29.0f, 0.3f),
                    0.23f + Mathf.PingPong(Time.time / 13.0f, 0.3f),
                    Mathf.PingPong(Time.time / 7.0f, 0.8f)
                    );
        }
    }
	
	public override bool dragItem(GameManager gameManager, Sprite item, GameObject draggedOnto){
		bool retval = base.dragItem(gameManager, item, draggedOnto);
		return ((retval) ? (retval) : ( false ));
	}
	
	public override void eventHit(GameManager gameManager, GameObject eventObject){
		base.eventHit(gameManager, eventObject);
		MainConsts.DebugLog(eventObject.name);
	}
	
	public override void eventHit(GameManager gameManager, string eventName){
		base.eventHit(gameManager, eventName);
		MainConsts.DebugLog(eventName);
		// Several locations share this script, so gameSuccess only changes the scene for the
		// location2a0HOP object.
		if(eventName.Equals("gameSuccess") && name.Equals("location2a0HOP")){
			GameState.getInstance().setScene(transform.root.GetComponent<GameManager>(), MainConsts.SCENE_SORCRESS_S);
		}
	}
	
    public override void onActivate(bool locChanged) {
		base.onActivate(locChanged);
        if (name.Equals("location2a0"))
        {
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("loc2a0_text1"), endDreamSpeech1);
        }
    }

    private void endDreamSpeech1(){
        transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("loc2a0_text2"), endDreamSpeech2);
    }

    private void endDreamSpeech2(){
		transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location2a0HOP"), false, null);
    }
}
