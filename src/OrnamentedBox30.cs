/*
 * Plays the LightWall particles and sound and swaps the box from its on object to its off object.
 * Once the particles stop, it finishes by showing a speech and moving to location30.
 */
using UnityEngine;

public class OrnamentedBox30 : Cutscene {

	private GameObject LightWall;
	public GameObject boxOn;
	public GameObject boxOff;

	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
		
		LightWall = GameObject.Find("LightWall");
	}

	// Update is called once per frame
	protected override void onUpdate() {
		// Polls every frame and calls finishCutscene as soon as the particle system is no longer
		// playing while _activated is true.
		if (_activated && !LightWall.particleSystem.isPlaying){
			finishCutscene();
		}
	}
	

	public override void finishCutscene(){
		base.finishCutscene();
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s30_ornamentedbox_cut"),null);
        transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location30"));
	}

	public override void StartCutScene(){

		LightWall.particleSystem.Play();
		LightWall.audio.PlayDelayed(0);
		
		boxOn.GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		boxOff.GetComponent<ItemInfo>().setRendererAndColliderActive(true);
		base.StartCutScene();
	}
	
}
