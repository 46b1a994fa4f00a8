/*
 * Covers the whole screen with a black texture and a framed white caption, and turns off the main
 * camera while it is shown. After MainConsts.SILENT_MOVIE_TIME, the camera is turned back on and
 * the finish callback runs. The class has no OnGUI of its own, so a caller must invoke drawGUI
 * during a GUI pass.
 */
using UnityEngine;
using System.Collections;

public class SilentMovieBlackFrame : MonoBehaviour
{
	public delegate void MsgFinished();

	string _msg;
	Rect MESSAGE_IND;
	Rect CENTRAL_MSG;
	Rect SCREEN_R;
	
	GUIStyle _msgStyle;
	
	Texture2D _ramkaBigTexture;
	Texture2D _blackness;
	MsgFinished _onFinish;
	
	/// <summary>
	/// Sizes the frame like MessageSystem, at 90% of the shorter screen side with the texture's
	/// aspect, but uses a larger font (height/30), white text and no bottom padding.
	/// </summary>
	public void initMessageSystem(Font mainFont)
	{
		// find & initialise textures
		_ramkaBigTexture = GameObject.Find("ResHolder").GetComponent<ResHolder>().FindTexture("ramka_black");
		_blackness = GameObject.Find("ResHolder").GetComponent<ResHolder>().FindTexture("blackness");

		_msg = null;
		_onFinish = null;
		
		// prepare textures
		_msgStyle = new GUIStyle();
		_msgStyle.normal.background = _ramkaBigTexture;
		_msgStyle.wordWrap = true;
		_msgStyle.font = mainFont;
		
		// calculate optical values of app
		float ar = (float)_msgStyle.normal.background.width/_msgStyle.normal.background.height;
		float wi, he;
		
		if(Screen.width < Screen.height)
		{
			wi = (int)(Screen.width*0.9);
			he = (int)(wi/ar);
		}
		else
		{
			he = (int)(Screen.height*0.9);
			wi = (int)(he*ar);
		}
		
		float x = (Screen.width-wi)/2;
		float y = (Screen.height-he)/2;
		
		// calculate rectangles
		MESSAGE_IND = new Rect(x, y, wi, he);
		_msgStyle.padding.top = (int)(he*0.2536);
		_msgStyle.padding.left = (int)(he*0.126);
		_msgStyle.padding.right = (int)(he*0.126);
		
		_msgStyle.fontSize = Screen.height/30;
		_msgStyle.normal.textColor = Color.white;
		
		// prepare blackness rect
		SCREEN_R = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	/// <summary>
	/// Draws only while a caption is set; the black texture is drawn first so the caption box lies
	/// on top of it.
	/// </summary>
	public void drawGUI()
	{
		if(_msg != null)
		{
			GUI.DrawTexture(SCREEN_R, _blackness);
			GUI.Box(MESSAGE_IND, _msg, _msgStyle);
		}
	}
	
	/// <summary>
	/// A new call stops any running timer first, so only the latest caption's timer re-enables the
	/// camera and fires its callback. A null text sets no new timer and leaves the camera as it is.
	/// </summary>
	public void showMessage(string aTxt, MsgFinished oF)
	{
		_msg = aTxt;
		_onFinish = oF;
		StopCoroutine("controlMessage");
		if(_msg != null)
		{
			// turn off 3D scene
			GameObject.Find("Main Camera").GetComponent<Camera>().enabled = false;
			StartCoroutine("controlMessage");
		}
	}

	IEnumerator controlMessage()
	{
		// The caption text itself is not cleared here; drawGUI keeps drawing it until showMessage
		// sets another value.
		yield return new WaitForSeconds(MainConsts.SILENT_MOVIE_TIME);
		// turn on 3D scene
		GameObject.Find("Main Camera").GetComponent<Camera>().enabled = true;

		// call end listener
		if(_onFinish != null)
			_onFinish();
	}
	
	public string getActiveMessage()
	{
		return _msg;
	}
}
