/*
 * Shows a single modal message box with zero, one or two buttons and runs the matching callback
 * when a button is clicked. initMessageSystem must run first: it builds the styles and the message
 * and button rectangles from the screen size. The showMessage overloads fill in the shared message
 * state, and OnGUI draws it each frame. Update caches the mouse press, and OnGUI consumes it and
 * then clears it. A message shown without a callback has no button and is cleared by a timed
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class MessageSystem : MonoBehaviour 
{
	/// <summary>
	/// Non-null means a message is on screen; OnGUI draws nothing while it is null.
	/// </summary>
	protected string _ActiveMessage;
	/// <summary>
	/// Callback for the main button; a null value hides all buttons and makes the message close on
	/// a timer.
	/// </summary>
	protected ButtonOKClicked _ActiveMessageonClick;
	protected string _messageButtonID;
	public delegate void ButtonOKClicked();
	
	/// <summary>
	/// Screen-space rectangles: the message frame, two side-by-side button slots, a single centred
	/// button slot, and the label rectangles that calcRects centres inside them.
	/// </summary>
	protected Rect MESSAGE_IND;
	protected Rect BTN_11;
	protected Rect BTN_12;
	protected Rect BTN_1;
	protected Rect BTN_TXT_11;
	protected Rect BTN_TXT_12;
	protected Rect BTN_TXT_1;
	
	protected GUIStyle _msgStyle;
	protected GUIStyle _btnStyle;
	protected Texture2D _btnSmall;
	
	protected string _additionalMessageButtonID;
	protected ButtonOKClicked _ActiveMessageAdditionalonClick;
	
	protected Texture2D _ramkaBigTexture;
	/// <summary>
	/// Ratio of frame-texture pixels to on-screen pixels; button and frame textures are divided by
	/// it so they keep the frame's proportions.
	/// </summary>
	protected float scale;

	/// <summary>
	/// Seconds left during which mouse presses are ignored; it is set only in initMessageSystem, so
	/// the guard applies once after initialisation.
	/// </summary>
	protected float delayCount;
	
    // Cache user input to avoid passing through multiple event handlers in case the player skips away stale input
    private bool   _cachedMouseButtonDown = false;
    private Vector3 _cachedMousePosition = Vector3.zero;

	/// <summary>
	/// Both textures must be set here, because initMessageSystem reads their sizes straight after
	/// this call.
	/// </summary>
	protected virtual void initTextures(ResHolder rsh)
	{
		_ramkaBigTexture = rsh.FindTexture("ramka_big");
		_btnSmall = rsh.FindTexture("ramka_btn_small");
	}

	public virtual void initMessageSystem(Font mainFont, ResHolder rsh)
	{
		initTextures(rsh);

		delayCount = 0.3f;
		_cachedMouseButtonDown = false;
		
		_ActiveMessage = null;
		_ActiveMessageonClick = null;
		
		_msgStyle = new GUIStyle();
		_msgStyle.normal.background = _ramkaBigTexture;
		_msgStyle.wordWrap = true;
		_msgStyle.font = mainFont;
		
		_btnStyle = new GUIStyle();
		_btnStyle.font = mainFont;
		
		// The frame keeps its texture aspect and fills 90% of the shorter screen side. For a
		// 1024x768 texture on a 1280x720 screen, ar is 1.333, he is 648, wi is 864, the frame sits
		// at (208, 36), and scale is about 1.185.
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
		
		scale = _msgStyle.normal.background.width/wi;
		
		MESSAGE_IND = new Rect(x, y, wi, he);
		// Padding is proportional to the frame height, so text stays inside the drawn border; for
		// he = 648 this gives 164 top and bottom and 81 left and right.
		_msgStyle.padding.top = (int)(he*0.2536);
		_msgStyle.padding.bottom = (int)(he*0.2536);
		_msgStyle.padding.left = (int)(he*0.126);
		_msgStyle.padding.right = (int)(he*0.126);
		
		_msgStyle.fontSize = Screen.height/40;
		
		float wbtn = _btnSmall.width/scale;
		float hbtn = _btnSmall.height/scale;
		// Two buttons split the leftover width into three equal gaps (left, middle, right); the
		// single button is centred. All buttons sit at 74% of the frame height.
		BTN_11 = new Rect(MESSAGE_IND.x+(MESSAGE_IND.width-2*wbtn)/3,
			MESSAGE_IND.y+(int)(MESSAGE_IND.height*0.74),wbtn,hbtn);
		BTN_12 = new Rect(MESSAGE_IND.x+MESSAGE_IND.width-wbtn-(MESSAGE_IND.width-2*wbtn)/3,
			MESSAGE_IND.y+(int)(MESSAGE_IND.height*0.74),wbtn,hbtn);
		BTN_1 = new Rect(MESSAGE_IND.x+(MESSAGE_IND.width-wbtn)/2,
			MESSAGE_IND.y+(int)(MESSAGE_IND.height*0.74),wbtn,hbtn);
	}

	// WARNING & HACK: Make sure this is executed first, as we cache our user input that is reset 
	// upon the first event handler execution.
	
	void Update()
	{
		// provides some input delay to prevent instant close of loading messages
		if(delayCount > 0)
		{
			delayCount -= Time.deltaTime;
			// Keeps discarding presses until the delay has run out.
			_cachedMouseButtonDown = false;
		}
		else
		{
			_cachedMouseButtonDown 	= Input.GetMouseButtonDown(0);
			_cachedMousePosition 	= Input.mousePosition;
		}
	}

	void OnGUI()
	{
		// A depth of 2 draws beneath GUI layers with lower depth, such as the speech bubbles at
		// depth 1.
		GUI.depth = 2;
		if(_ActiveMessage != null)
		{
			GUI.Box(MESSAGE_IND, _ActiveMessage, _msgStyle);
			
			if(_ActiveMessageonClick != null)
			{
				// Input.mousePosition has its origin at the bottom left and GUI rects have theirs
				// at the top left, so y is flipped before the hit test.
				Vector2 _mPos = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);
				
				if(_additionalMessageButtonID != null)
				{
					GUI.DrawTexture(BTN_11,_btnSmall);
					GUI.DrawTexture(BTN_12,_btnSmall);
					GUI.Label(BTN_TXT_11,AndroidStringsReader.GetString(_messageButtonID),_btnStyle);
					GUI.Label(BTN_TXT_12,AndroidStringsReader.GetString(_additionalMessageButtonID),_btnStyle);
					
					if(_cachedMouseButtonDown && BTN_11.Contains(_mPos))
					{
						// The state is cleared before the callback runs, so a callback that opens
						// a new message through showMessage keeps that new message.
						_ActiveMessage = null;
						ButtonOKClicked _onClick = _ActiveMessageonClick;
						_ActiveMessageonClick = null;
						_onClick();
					}
					if(_cachedMouseButtonDown && BTN_12.Contains(_mPos))
					{
						_ActiveMessage = null;
						ButtonOKClicked _onClick = _ActiveMessageAdditionalonClick;
						_ActiveMessageAdditionalonClick = null;
						_onClick();
					}
				}
				else
				{
					GUI.DrawTexture(BTN_1,_btnSmall);
					GUI.Label(BTN_TXT_1,AndroidStringsReader.GetString(_messageButtonID),_btnStyle);
					
					if(_cachedMouseButtonDown && BTN_1.Contains(_mPos))
					{
						_ActiveMessage = null;
						ButtonOKClicked _onClick = _ActiveMessageonClick;
						_ActiveMessageonClick = null;
						_onClick();
					}
				}
			}
		}
		// We have handled the mouse input for this frame, so reset our cache.
		_cachedMouseButtonDown		= false;
	}

	public float getScale()
	{
		return scale;
	}

	/// <summary>
	/// Replaces any current message. A pending auto-close is stopped first so it cannot clear this
	/// message. With a null onClick, no button is drawn and controlMessage hides the text after
	/// MainConsts.MESSAGE_TIME.
	/// </summary>
	public virtual void showMessage(string aTxt, ButtonOKClicked onClick, string btnID)
	{
		// Turn off our user input per frame caching to prevent stale input from causing the message to be dismissed.
		_cachedMouseButtonDown				= false;

		StopCoroutine("controlMessage");
		_messageButtonID = btnID;
		_ActiveMessage = aTxt;
		_ActiveMessageonClick = onClick;
		_additionalMessageButtonID = null;
		_ActiveMessageAdditionalonClick = null;
		// Label positions depend on the button text, so they are recomputed for every new message.
		calcRects();
		if(onClick == null)
		{
			StartCoroutine("controlMessage");
		}
	}
	
	/// <summary>
	/// Two-button variant; btnID and btnAddID are looked up through AndroidStringsReader for the
	/// left and right labels.
	/// </summary>
	public virtual void showMessage(string aTxt, ButtonOKClicked onClick, ButtonOKClicked onAddClick, string btnID, string btnAddID)
	{
		// Turn off our user input per frame caching to prevent stale input from causing the message to be dismissed.
		_cachedMouseButtonDown				= false;

		StopCoroutine("controlMessage");
		_messageButtonID = btnID;
		_ActiveMessage = aTxt;
		_ActiveMessageonClick = onClick;
		_additionalMessageButtonID = btnAddID;
		_ActiveMessageAdditionalonClick = onAddClick;
		calcRects();
		if(onClick == null)
		{
			StartCoroutine("controlMessage");
		}
	}
	
	/// <summary>
	/// The first argument is shown as text unchanged; only the button label "btn_close" is looked
	/// up.
	/// </summary>
	public void showMessage(string txtID,  ButtonOKClicked onClick)
	{
		showMessage(txtID, onClick, "btn_close");
	}
	
	IEnumerator controlMessage()
	{
		yield return new WaitForSeconds(MainConsts.MESSAGE_TIME);
		_ActiveMessage = null;
		_ActiveMessageonClick = null;
	}
	
	void calcRects()
	{
		// Centres the measured label text in its button rectangle. With both ids set, it fills the
		// left and right labels; with only the main id set, it fills the single centred label.
		if(_messageButtonID != null && _additionalMessageButtonID != null)
		{
			Vector2 sz = _btnStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString(_messageButtonID)));
			BTN_TXT_11 = new Rect(BTN_11.x+(BTN_11.width - sz.x)/2,
			                   BTN_11.y+(BTN_11.height-sz.y)/2,
			                   sz.x,sz.y);
			Vector2 sz2 = 
				_btnStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString(_additionalMessageButtonID)));
			BTN_TXT_12 = new Rect(BTN_12.x+(BTN_12.width - sz2.x)/2,
				BTN_12.y+(BTN_12.height - sz2.y)/2,
				sz2.x,sz2.y);
		}
		else if(_messageButtonID != null)
		{
			Vector2 sz = _btnStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString(_messageButtonID)));
			BTN_TXT_1 = new Rect(BTN_1.x+(BTN_1.width - sz.x)/2,
			                   BTN_1.y+(BTN_1.height-sz.y)/2,
			                   sz.x,sz.y);
		}
	}
	
	public Rect theRect()
	{
		return MESSAGE_IND;
	}
	
	public string getActiveMessage()
	{
		return _ActiveMessage;
	}
}
