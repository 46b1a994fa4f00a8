/*
 * Shows short speech lines in two independent slots: a frame at the top centre and a frame at the
 * bottom edge. In timeout mode, each slot clears itself after a delay through its own coroutine;
 * only the top slot runs a finished callback. setActiveSpeechById can chain a sequence of
 * localised lines, passing the caller's callback on to the last one. turnOffSpeech clears a slot
 * early unless priority is set.
 */
using UnityEngine;
using System.Collections;

public class SpeechSystem : MonoBehaviour {
	public delegate void SpeechFinished();
	
	GUIStyle _speechStyle;
	GUIStyle _speechStyleBottom;
	string _ActiveSpeech;
	string _ActiveSpeechBottom;
	Rect _theRect;
	Rect _theBottomRect;
	SpeechFinished _speechFinishedEvent;
	/// <summary>
	/// The caller's callback, kept while internal chaining is in progress so that it can be handed
	/// on to each following line.
	/// </summary>
	SpeechFinished _lastSpeechEvent;
	
	Texture2D _ramkaSmallTextureInv;
	Texture2D _ramkaTextureBottom;
	
	bool _priority;
	
	string lastTxtID;
	
	/// <summary>
	/// When false, no timers run and a speech line stays until turnOffSpeech or new text replaces
	/// it.
	/// </summary>
	public bool timeoutMode = true;

	public void initSpeechSystem(float screenScale, Font mainFont, ResHolder rsh)
	{
		// find & initialise textures
		_ramkaSmallTextureInv = rsh.FindTexture("ramka_small_inv");
		_ramkaTextureBottom = rsh.FindTexture("ramka_btn_big");

		// prepare textures
		_speechStyle = new GUIStyle();
		_speechStyle.normal.background = _ramkaSmallTextureInv;
		_speechStyle.wordWrap = true;
		_speechStyle.font = mainFont;
		_ActiveSpeech = null;
		_ActiveSpeechBottom = null;
		
		// calculate optical values of screen
		float scale = screenScale*1.1f;
		_theRect = new Rect((Screen.width-_ramkaSmallTextureInv.width/scale)/2, 0,
			_ramkaSmallTextureInv.width/scale, _ramkaSmallTextureInv.height/scale); 
		// The bottom rect starts only half its height above the screen's bottom edge, so the lower
		// half of the frame lies off screen.
		_theBottomRect = new Rect((Screen.width-_ramkaTextureBottom.width/scale)/2,
		                          Screen.height - _ramkaTextureBottom.height*0.5f/scale,
		                          _ramkaTextureBottom.width/scale, _ramkaTextureBottom.height/scale); 
		
		// prepare rectangle
		_speechStyle.padding.left = (int)(0.163f*_ramkaSmallTextureInv.width/scale);
		_speechStyle.padding.right = _speechStyle.padding.left;
		_speechStyle.padding.top = (int)(00.0418f*_ramkaSmallTextureInv.height/scale);
		
		_speechStyle.fontSize = 1+Screen.height/40;

		// The copy inherits the font, font size, word wrap and right padding, and then takes its
		// own background, top padding and left padding.
		_speechStyleBottom = new GUIStyle(_speechStyle);
		_speechStyleBottom.normal.background = _ramkaTextureBottom;
		_speechStyleBottom.padding.top = (int)(0.15f*_ramkaTextureBottom.height/scale);
		_speechStyleBottom.padding.left = (int)(0.2f*_ramkaTextureBottom.width/scale);
		
		_priority = false;
	}
	
	public void setActiveSpeech(string aTxt, SpeechFinished sEv)
	{
		setActiveSpeech(aTxt, sEv, MainConsts.color_hero, MainConsts.style_hero, true);
	}
	
	public void setActiveSpeech(string aTxt, SpeechFinished sEv, bool isTop)
	{
		setActiveSpeech(aTxt, sEv, MainConsts.color_hero, MainConsts.style_hero, isTop);
	}

	public void setActiveSpeech(string aTxt, SpeechFinished sEv, Color specialColor, FontStyle style, bool isTop)
	{
		// Setting the same text again in the same slot does nothing, so its timer is not restarted
		// and its callback is not replaced. The bottom slot never stores sEv.
		if( (isTop && _ActiveSpeech != aTxt) || (!isTop && _ActiveSpeechBottom != aTxt) )
		{
			// top and bottom speech controlers are separate
			if(isTop)
			{
				if(timeoutMode)
					StopCoroutine("controlSpeechTop");
				_speechFinishedEvent = sEv;
				// Colour and style are set on the slot's shared style, so they apply to whatever
				// that slot draws next.
				_speechStyle.fontStyle = style;
				_speechStyle.normal.textColor = specialColor;
				_ActiveSpeech = aTxt;
				if(timeoutMode)
					StartCoroutine("controlSpeechTop");
			}
			else
			{
				if(timeoutMode)
					StopCoroutine("controlSpeechBottom");
				_speechStyleBottom.fontStyle = style;
				_speechStyleBottom.normal.textColor = specialColor;
				_ActiveSpeechBottom = aTxt;
				if(timeoutMode)
					StartCoroutine("controlSpeechBottom");
			}
		}
	}
	
	public void setActiveSpeechById(string anIDTxt, SpeechFinished sEv)
	{
		// If AndroidStringsReader.GetNext gives a following id, this line's callback becomes
		// internalAfterSpeech, which shows the next line. Only the last line in the chain gets the
		// caller's callback.
		_lastSpeechEvent = sEv;
		if(AndroidStringsReader.GetNext(anIDTxt) != null)
		{
			sEv = internalAfterSpeech;
		}
		else
		{
			sEv = _lastSpeechEvent;
		}
		lastTxtID = anIDTxt;
		setActiveSpeech(AndroidStringsReader.GetString(anIDTxt), sEv);
	}
	
	public string getActiveSpeechTop()
	{
		return _ActiveSpeech;
	}
	
	public string getActiveSpeechBottom()
	{
		return _ActiveSpeechBottom;
	}
	
	
	IEnumerator controlSpeechTop()
	{
		if(_ActiveSpeech != null)
		{
			string [] words = _ActiveSpeech.Split(' ');
			// The extra time uses integer division of the word count: 6 words add nothing, while
			// 20 words add 20/7 = 2, times 0.5, giving 1 second.
			float spTime = MainConsts.SPEECH_TIME+words.Length/7*0.5f;
			yield return new WaitForSeconds(spTime);
			// The slot is cleared before the callback runs, so the callback may show a new line,
			// even the same text.
			_ActiveSpeech = null;
			if(_speechFinishedEvent != null) _speechFinishedEvent();
		}
	}

	IEnumerator controlSpeechBottom()
	{
		if(_ActiveSpeechBottom != null)
		{
			float spTime = MainConsts.SPEECH_TIME;
			yield return new WaitForSeconds(spTime);
			_ActiveSpeechBottom = null;
		}
	}

	void internalAfterSpeech()
	{
		// The chain stops when there is no id or when GetNext gives back the same id.
		if(lastTxtID != null && AndroidStringsReader.GetNext(lastTxtID) != lastTxtID)
		{
			setActiveSpeechById(AndroidStringsReader.GetNext(lastTxtID), _lastSpeechEvent);
		}
	}

	void OnGUI()
	{
		// A depth of 1 draws on top of MessageSystem's depth-2 box.
		GUI.depth = 1;
		if(_ActiveSpeech != null)
		{
			GUI.Box(_theRect, _ActiveSpeech, _speechStyle);
		}
		if(_ActiveSpeechBottom != null)
		{
			GUI.Box(_theBottomRect, _ActiveSpeechBottom, _speechStyleBottom);
		}
	}
	
	public Rect theRectTop()
	{
		return _theRect;
	}
	public Rect theRectBottom()
	{
		return _theBottomRect;
	}
	
	public void turnOffSpeech(bool top)
	{
		// While priority is on, both slots ignore turn-off requests. Stopping the top coroutine
		// also means its finished callback never runs.
		if(!_priority)
		{
			if(top)
			{
				StopCoroutine("controlSpeechTop");
				_ActiveSpeech = null;
			}
			else
			{
				StopCoroutine("controlSpeechBottom");
				_ActiveSpeechBottom = null;
			}
		}
	}

	public void setPriority(bool aP)
	{
		_priority = aP;
	}
}
