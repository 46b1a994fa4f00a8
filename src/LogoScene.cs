/*
 * Starts loading the main menu scene on the first frame. While a download request is pending, it
 * shows the loader's progress message in black at the bottom-left of the screen.
 */
using UnityEngine;

public class LogoScene : MonoBehaviour {

	
	private bool _activated;
	
	private Rect txtRect;
	private int progress;
	
	private GUIStyle mainStyle;
	private LoadingManager loadManager;
	
	// Use this for initialization
	void Start () {
		_activated = false;
			mainStyle = new GUIStyle();
			mainStyle.normal.textColor = Color.black;
	}
	
	// Update is called once per frame
	void Update () {
		LoadingManager.getInstance().onUpdate();

		

			// The flag makes the load request fire only once, while LoadingManager still gets
			// onUpdate every frame.
			if (!_activated){
				LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_MAIN_MENU_S);
				_activated = true;
			}
		
	}
	
	void OnGUI(){
		if (LoadingManager.getInstance().getLastDownloadRequest()!=""){
			txtRect = new Rect(0, Screen.height - 30, 100, 30);
			GUI.Label(txtRect, LoadingManager.getInstance().getDownloadProgressMessage(), mainStyle);
		}
	}
}
