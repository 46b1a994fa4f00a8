/*
 * Draws a hint gear that glides across the screen toward a target point. setGotoPoint places the
 * gear and sets the target, and setState(true) starts the motion. Update then eases the gear
 * closer each frame and turns it off on arrival. If setAdditionalGotoPoint queued a second target,
 * the gear instead waits HINT_EFFECT_ADDITIONAL_MOVE seconds in a coroutine and then heads there.
 * drawHint must be called from OnGUI and draws only rect 0 of the six kept.
 */
using UnityEngine;
using System.Collections;

public class GUIHintEffect : MonoBehaviour
{
	private Texture2D litGearText;
	private Rect[] screenGearRect;
	private Rect screenGearRectCenter;
	private Rect srcGearRect;
	private float delayCount;
	private bool state;
    private bool additionalState;
	private float gotoX, gotoY;
    private float addGotoX, addGotoY;
    private bool stayTime;

	// Use this for initialization
	void Start () 
	{
		litGearText = transform.gameObject.transform.root.GetComponent<GUIManager>().rsHolder.FindTexture("hintGear");
		srcGearRect = new Rect(0, 0, 1, 1);
		screenGearRect = new Rect[6];
		screenGearRectCenter = new Rect();
		initScreenGearPos(0f, 0f);

		delayCount = MainConsts.HINT_EFFECT_SPEED;
		state = false;
        additionalState = false;
        stayTime = false;
		gotoX = 0f; gotoY = 0f;
        addGotoX = 0f; addGotoY = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(state && !stayTime)
		{
			float oldX = screenGearRectCenter.x;
			float oldY = screenGearRectCenter.y;
			// Each frame covers deltaTime * 2 of the remaining distance, e.g. about 3.3% at 60
			// fps, so motion slows as it nears the target.
			screenGearRectCenter.x = Mathf.Lerp(screenGearRectCenter.x, gotoX, Time.deltaTime * 2f); 
			screenGearRectCenter.y = Mathf.Lerp(screenGearRectCenter.y, gotoY, Time.deltaTime * 2f);
			// The centre's movement is added to all six rects so they keep their offsets from it.
			float adX = screenGearRectCenter.x - oldX;
			float adY = screenGearRectCenter.y - oldY;
			for(int i = 0; i < 6; i++)
            {
				screenGearRect[i].x += adX;
				screenGearRect[i].y += adY;
            }
            // Arrival means within 0.01 pixels on both axes.
            if(Mathf.Abs(screenGearRectCenter.x - gotoX) < 0.01f && Mathf.Abs(screenGearRectCenter.y - gotoY) < 0.01f)
			{
                if(!additionalState)
                    setState(false);
                else
                {
                    stayTime = true;

                    // Stopped first so only one wait runs at a time.
                    StopCoroutine("controlStayTime");
                    StartCoroutine("controlStayTime");
                }
			}
		}
	}

    IEnumerator controlStayTime()
    {
        yield return new WaitForSeconds(MainConsts.HINT_EFFECT_ADDITIONAL_MOVE);

        // Switching the target and clearing stayTime makes Update resume moving toward the second
        // point.
        gotoX = addGotoX;
        gotoY = addGotoY;
        additionalState = false;
        stayTime = false;
    }

	public void drawHint()
	{
		if(state)
		{
			GUI.DrawTextureWithTexCoords(screenGearRect[0], litGearText, srcGearRect);
		}
	}

	public void setState(bool aState)
	{
        // Stopping the coroutine means a queued second move cannot fire after the state was reset.
        StopCoroutine("controlStayTime");
        state = aState;
        additionalState = false;
        stayTime = false;
	}

	private void initScreenGearPos(float aX, float aY)
	{
		// Rect 0 is 86x86 and centred on (aX, aY), e.g. aX=200 gives x=157. The other five are
		// offset by 36 horizontally and 18 or 36 vertically.
		float effXY = 18;
		
		float sep = 86;
		float effSep = effXY * 2;
		float rectSep = sep / 2;
		
		screenGearRectCenter = new Rect(aX, aY, sep, sep);
		screenGearRect[0] = new Rect(aX - rectSep, aY - rectSep, sep, sep);
		
		//1 arriba-izq
		screenGearRect[1] = new Rect(aX - rectSep + -effSep*1f, aY - rectSep - effXY*1f, sep, sep);
		//2 abajo-izq
		screenGearRect[2] = new Rect(aX - rectSep + -effSep*1f, aY - rectSep + effXY*1f, sep, sep);
		//3 mismo-centro
		screenGearRect[3] = new Rect(aX - rectSep + 0f*1f, aY - rectSep + effSep*1f, sep, sep);
		//4 arriba-der
		screenGearRect[4] = new Rect(aX - rectSep + effSep*1f, aY - rectSep - effXY*1f, sep, sep);
		//5 abajo-der
		screenGearRect[5] = new Rect(aX - rectSep + effSep*1f, aY - rectSep + effXY*1f, sep, sep);
	}

	public void setGotoPoint(float fromX, float fromY, float aX, float aY)
	{
		// Repositions all rects at the start point; motion begins only after setState(true).
		initScreenGearPos(fromX, fromY);
		gotoX = aX; gotoY = aY;
    }

    public void setAdditionalGotoPoint(float aX, float aY)
    {
        // A second target is queued only while the effect is running.
        if (state)
	    {
		    addGotoX = aX; addGotoY = aY;
            additionalState = true;
        }
    }
}
