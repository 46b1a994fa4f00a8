/*
 * Base class for mini-games. startGame stores the GameManager and activates play; while active,
 * Update calls firstInitialize until base.firstInitialize sets _wasinitialized, then calls
 * updateGame each frame. Subclasses finish through endGame: success deactivates play, then fires
 * the location's "gameSuccess" event, moves itemForSuccess into the inventory and goes to
 * successLocation. Failure shows an optional message and calls restartGame.
 */
using UnityEngine;

public class miniGameManager : MonoBehaviour {
	
	protected GameManager gm;
	protected bool _active;
	protected bool _wasinitialized;
	protected bool _blockingMaximumTime;
	
	public string infoString;
	
	public string successString;
	public string failureString;
	
	public GameObject startEvent;
	public GameObject itemForSuccess;
	
	public GameObject successLocation;
	
	public bool isActive(){
		return _active;
	}
	
	void Awake () {
		 _active = false;
		_blockingMaximumTime = true;
		internalAwake();
	}

	void Start () {
		internalStart();
	}

	void Update () {
		if(_active){
			if(_wasinitialized == false){
				firstInitialize();
			}
			updateGame();
		}
	}
	
	protected virtual void internalStart()
	{
	}
	
	protected virtual void internalAwake()
	{
		_wasinitialized = false;
	}
	
	protected virtual void updateGame()
	{
	}
	
	protected virtual void restartGame()
	{
	}
	
	protected virtual void firstInitialize()
	{
		_wasinitialized = true;
	}
	
	public virtual void startGame(GameManager newgm){
		gm = newgm;
		_active = true;
	}
	
	public virtual void eventFired(GameObject eventObject){
	}
	
	protected void endGame(bool success){
		if(success == true){
			_active = false;
			
			// With no success text the follow-up runs at once; otherwise it runs as the message's
			// callback.
			if(successString != null && successString != string.Empty){
				transform.root.GetComponent<GUIManager>().showMessage(AndroidStringsReader.GetString(successString), onGameSuccessOK);
			}
			else{
				onGameSuccessOK();
			}
		}
		else{
			if(failureString != null && failureString != string.Empty){
				transform.root.GetComponent<GUIManager>().showMessage(AndroidStringsReader.GetString(failureString), null);
			}
			restartGame();
		}		
	}
	private void onGameSuccessOK()
	{
		transform.GetComponent<LocationInfo>().eventHit(transform.root.GetComponent<GameManager>(), "gameSuccess");

		if(itemForSuccess != null)
		{
			itemForSuccess.GetComponent<ItemInfo>().setRendererAndColliderActive(true);
			gm.moveItemToInventory(itemForSuccess.collider);
		}
		if(successLocation != null){
			gm.goToLocation(successLocation, false, null);
		}
	}
	
	public string getInstructions(){
		return AndroidStringsReader.GetString(infoString);
	}
	
	public void forceSkip()
	{
		endGame(true);
	}
	
	public bool IsBlockingMaximumTime()
	{
		return _blockingMaximumTime;
	}
}
