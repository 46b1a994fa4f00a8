/*
 * Provides three one-line speeches with no follow-up callback, for other code to call. On
 * finishing, it moves interaction from the closed-door event collider to the door's own collider.
 */
using UnityEngine;

public class CutsceneMsGreenClosed : Cutscene
{
	protected override void onStart()
	{
		_skipable = false;
		_blocking = true;
	}	
	
	protected override void onUpdate() {
	}
	
	/// <summary>
	/// Passing null leaves no follow-up step, so the scene stays open until finishCutscene is
	/// called.
	/// </summary>
	public void Speech1() {
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s11_closedMsGreen1"), null);
	}
	
	public void Speech2() {
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s11_closedMsGreen2"), null);
	}
	
	public void Speech3() {
		transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s11_closedMsGreen3"), null);
	}
	public override void finishCutscene()
	{
		base.finishCutscene();
		GameObject.Find("closedDoorEvent").GetComponent<ItemInfo>().setColliderActive(false);
		GameObject.Find("Door_Green").GetComponent<ItemInfo>().setColliderActive(true);
	}
}
