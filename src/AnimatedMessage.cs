/*
 * Shows the active message as text that scrolls upward inside a padded clip area drawn over the
 * message box. Update samples the mouse once per frame and, every ANIMATED_TEXT_SPEED seconds,
 * sets a scroll step of a tenth of the font size. OnGUI applies that step once and zeroes it,
 * while a button callback is set. showMessage measures the text and places it just below the
 * visible area, so it scrolls into view from the bottom.
 */
using UnityEngine;
using System;

public class AnimatedMessage : MessageSystem
{
    float delayCountAn = 0f;
    bool _acachedMouseButtonDown;
	Vector3 _acachedMousePosition;
    Rect _msgRect;
    Rect _clipRect;
    private int textDeltaPos = 0;

    void Update()
    {
        _acachedMouseButtonDown = Input.GetMouseButtonDown(0);
        _acachedMousePosition = Input.mousePosition;

        delayCountAn -= Time.deltaTime;
        // With fontSize 30 this yields a step of 3 pixels per tick; integer division makes the
        // step 0 for font sizes under 10.
        if(delayCountAn < 0)
        {
            if(_msgStyle != null)
            {
                textDeltaPos = _msgStyle.fontSize / 10;
            }
            delayCountAn = MainConsts.ANIMATED_TEXT_SPEED;
        }
    }

    public override void initMessageSystem(Font mainFont, ResHolder rsh)
	{
        base.initMessageSystem(mainFont, rsh);

        // MESSAGE_IND shrunk by the style's padding on every side, so scrolled text never draws
        // over the box border.
        _clipRect = new Rect(MESSAGE_IND.x + _msgStyle.padding.left, MESSAGE_IND.y + _msgStyle.padding.top, 
            MESSAGE_IND.width - _msgStyle.padding.right - _msgStyle.padding.left, MESSAGE_IND.height - _msgStyle.padding.top - _msgStyle.padding.bottom);

        // Group-local coordinates: inside GUI.BeginGroup(_clipRect) the clip rect's corner is
        // (0,0), and anything outside it is clipped.
        _msgRect = new Rect(0f, 0f, _clipRect.width, _clipRect.height);
        _btnStyle.fontSize = _msgStyle.fontSize;
    }

	void OnGUI() 
	{
		if(_ActiveMessage != null)
		{
            GUI.Box (MESSAGE_IND, string.Empty, _msgStyle);

            GUI.BeginGroup(_clipRect);
            GUI.Label (_msgRect, _ActiveMessage, _btnStyle);
            GUI.EndGroup();
		
            if(_ActiveMessageonClick != null)
            {
                Vector2 mousePos = new Vector2(_acachedMousePosition.x, Screen.height - _acachedMousePosition.y);
                GUI.DrawTexture(BTN_1, _btnSmall);
                // Scrolling stops once the text has passed half a clip height above the top, e.g.
                // text height 200 and clip height 100 stop at y <= -250.
                if(_msgRect.y > -_msgRect.height - _clipRect.height * 0.5f)
                    _msgRect.y -= textDeltaPos;
                // Zeroed after use so the text moves one step per timer tick rather than once per
                // OnGUI call.
                textDeltaPos = 0;
                GUI.Label(BTN_TXT_1, AndroidStringsReader.GetString(_messageButtonID), _btnStyle);
                if (_acachedMouseButtonDown && BTN_1.Contains(mousePos))
			    {
                    // Cleared before the callback runs so the callback can show a new message
                    // without it being wiped afterwards.
                    _ActiveMessage = null;
                    ButtonOKClicked oldc = _ActiveMessageonClick;
				    _ActiveMessageonClick();

                    // Cleared only if the callback did not install a new one through showMessage.
                    if(_ActiveMessageonClick == oldc)
                        _ActiveMessageonClick = null;
			    }
            }
        }
    }

    public override void showMessage(string aTxt, ButtonOKClicked onClick, string btnID)
    {
        Vector2 size = _msgStyle.CalcSize(new GUIContent(aTxt));
        _msgRect.height = size.y;
        // Starting at the clip height puts the text just below the visible area.
        _msgRect.y = _clipRect.height;
        // Drops the cached click so the click that opened the message cannot also press its
        // button.
        _acachedMouseButtonDown = false;
        base.showMessage(aTxt, onClick, btnID);
    }
}
