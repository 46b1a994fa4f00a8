using UnityEngine;

/**
 * This component manages the safe minigame which entails:
 * - a red diode which becomes green
 * - an handle that can be moved to left or right by 30 degrees from the initial 
 * position
 * - a knob that can be rotated to encode a number in steps of 5 units (and
 * thus 16 separate possible configurations)
 * - an enter buttons that checks if the configuration is correct
 */
public class SafeMiniGame : miniGameManager {
	public GameObject[] diods;
	public string theCode; //the code to enter
	public GameObject LButton; //the left button object
	public GameObject RButton; //the right button object
	public GameObject Handle; //the handle object
	public GameObject DialKnob; //the knob object
	public GameObject EnterButton; //the enter button object
	
	private int handlePos; //the current handle position: 0 initial, 1 for every click to the right, -1 for every click to the left
	private int dialPos; //the current knob position: 0 to 75 in steps of 5, where 0 is the beginning
	private int correctPositions = 0; //increases by one for every correct step of the code entered
	private string _currentCode; //the current code displayed by the diodes, initially ""

    // Initializes variables the first time the minigame is played.
    protected override void internalAwake () {
		_wasinitialized = false;
	}

	/**
	 * Resets all parameters.
	 */
	public override void startGame(GameManager newgm) {
		base.startGame(newgm);

		resetHandleAndKnob();
		handlePos = 0;
		dialPos = 0;
		restartGame();
	}

    /**
	 * The function monitors the game and checks weather the ending conditions
     * were all verified. If so the game can be ended.
     */
    protected override void updateGame () {
		if(!_active) 
			return;
		
		// The win is checked before the prefix check. Any entered step that is not a prefix of
		// theCode ends the game as lost.
		if (theCode == _currentCode) {
			endGame(true);
		}
		if (!theCode.StartsWith(_currentCode)) {
			endGame(false);
		}
    }

	/**
	 * Triggered when an item is clicked. Updates the state of the safe
	 * and moves the object on screen accordingly.
	 */
	public override void eventFired(GameObject eventObject)
	{
		base.eventFired(eventObject);
		
		//left button was pressed
		if(eventObject==LButton && handlePos==0)
		{
			Handle.transform.Rotate(new Vector3(0, 0, 1), -30);
			handlePos--;
		}
		//right button was pressed
		if(eventObject==RButton && handlePos==0)
		{
			Handle.transform.Rotate(new Vector3(0, 0, 1), 30);
			handlePos++;
		}
		//dial knob was pressed
		if(eventObject==DialKnob && handlePos!=0)
		{
			if(handlePos==-1 && dialPos<75)//if the handle was moved to the left and dialKnob is in boundaries
			{
				// Each 5 units is 22.5 degrees, so 16 positions make a full 360-degree turn.
				DialKnob.transform.Rotate(new Vector3(0, 0, 1), 22.5f);
				dialPos+=5;
			}
			else if(handlePos==1 && dialPos!=5)
			{
				DialKnob.transform.Rotate(new Vector3(0, 0, 1), -22.5f);
				dialPos-=5;
			}
		}
		if(dialPos<0)
		{
			// A negative value wraps to the top of the range. For example, -5 becomes 75.
			dialPos =  80+dialPos;
		}
		//enter button was pressed, let's see if the order was correct
		if(eventObject==EnterButton)
		{
			EnterButton.GetComponent<Animation>().Play();
			// Steps are joined by dashes, for example "15L-40R". A centered handle is recorded as
			// R.
			_currentCode+= (_currentCode==string.Empty?string.Empty:"-")+dialPos + ((handlePos==-1)?"L":"R");
			if(theCode.StartsWith(_currentCode) && correctPositions<diods.Length)//if correct and not already won
			{
				diods[correctPositions].transform.Find("greenDiode").gameObject.SetActive(true);
				diods[correctPositions].transform.Find("redDiode").gameObject.SetActive(false);
				// Must run before positions are zeroed, because it rotates back by the current
				// handlePos and dialPos.
				resetHandleAndKnob();
				handlePos = 0;
				dialPos = 0;
				correctPositions++;
			}
		}

	}

	/**
	 * Retreats the knob and the handle.
	 */
	private void resetHandleAndKnob () {
		Handle.transform.Rotate(new Vector3(0, 0, 1), handlePos*-30);
		DialKnob.transform.Rotate(new Vector3(0, 0, 1), (dialPos/5)*-22.5f);
	}

    protected override void restartGame () {

		base.restartGame();
		
		// Same ordering rule: undo the rotations before clearing the positions.
		resetHandleAndKnob();
		handlePos = 0;
		dialPos=0;
		_currentCode=string.Empty;
		correctPositions = 0;
		
		for(int i=0;i<diods.Length;i++) {
			diods[i].transform.Find("greenDiode").gameObject.SetActive(false);
			diods[i].transform.Find("redDiode").gameObject.SetActive(true);
		}
	}

}
