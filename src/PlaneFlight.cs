/*
 * Plays the flight animation while the main camera copies planeCamera's transform and field of
 * view every frame. takeOff, fogIn and land swap the plane, blimp, city and steam objects during
 * the flight, and land ends the scene through onSkip. Finishing stops the camera follow, shows the
 * docked plane again, hides the roof mask and moves to location50.
 */
using UnityEngine;

public class PlaneFlight : Cutscene {

	public GameObject plane;
	public GameObject planeDocked;
	public GameObject blimp;
	public GameObject steams;
	public GameObject city;
	public Camera planeCamera;
	
	private bool _camFollow;
	
	private CameraController mainCamContr;
	
	// Use this for initialization
	protected override void onStart() {
		// set this cs as not skipable
		_skipable = false;
		_blocking = true;
		_camFollow = false;
		// Cached once here, because onUpdate uses it every frame while _camFollow is set.
		mainCamContr = transform.root.FindChild("Main Camera").GetComponent<CameraController>();
	}
	
	protected override void onUpdate() {
		if (_camFollow){
			mainCamContr.controlCamera(planeCamera.transform,planeCamera.fieldOfView, false);
			
		}
	}
	
	protected override void onSkip(){
		base.onSkip();
		finishCutscene();
	}
	
	
	public override void finishCutscene(){
		base.finishCutscene();
		_camFollow = false;
		// enable plane
		planeDocked.SetActive(true);
		planeDocked.GetComponent<ItemInfo>().setActive(true);

		// disable mask
		GameObject.Find("planeRoofControl").GetComponent<ItemInfo>().setActive(false);
		
		transform.root.GetComponent<GameManager>().goToLocation(GameObject.Find("location50"));
	}
	
	public override void StartCutScene(){
		base.StartCutScene();
		_camFollow = true;
		// The docked plane stays hidden for the whole flight and is only shown again in
		// finishCutscene.
		planeDocked.SetActive(false);
		transform.root.GetComponent<GUIManager>().setActiveSpeechById("s5c_start1",null);
		this.gameObject.animation.Play();
	}
	
	public void takeOff(){
		plane.SetActive(false);
		blimp.SetActive(false);
	}
	
	public void land(){
		steams.SetActive(false);
		onSkip();
	}
	
	public void fogIn(){
		blimp.SetActive(true);
		city.GetComponent<ItemInfo>().setActive(false);
		
	}
	
}
