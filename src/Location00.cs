/*
 * Runs the opening scene. After a countdown the cat follows a squirrel for a limited time while a
 * speech plays, and two trees sway back and forth every frame. The first activation fills the
 * diary and calls initializeGame. Hits on named scene objects lead to other scenes, a credits
 * message or a sponsor prompt. internalStart finds the squirrel, maple and mimosa objects by name,
 * and internalUpdate uses them on every frame after that.
 */
using UnityEngine;

public class Location00 : LocationInfo {
	/// <summary>
	/// Seconds left before the squirrel chase may start. It keeps dropping below zero until the
	/// other start conditions in internalUpdate also hold.
	/// </summary>
	private float delaySquirrelCount;
	/// <summary>
	/// Running sway offset for the maple. Its step changes sign once the offset leaves the range -1
	/// to 1.
	/// </summary>
	private float mapleWindSimState;
	private float mapleWindSimStep;
	private float mimosaWindSimState;
	private float mimosaWindSimStep;
	/// <summary>
	/// Seconds the chase may last. It is set only when the chase begins and counted down only while
	/// the chase runs.
	/// </summary>
	private float delaySquirrelFollowCount;
	private GameObject _squirrel;
	private GameObject maple;
	private GameObject mimosa;
	/// <summary>
	/// This flag and the one below make the chase start once and end once each time the scene
	/// loads.
	/// </summary>
	private bool _squirrelFollowstarted;
	private bool _squirrelFollowended;
	// Use this for initialization
	protected override void internalStart () {
		base.internalStart ();
		delaySquirrelCount=MainConsts.S00_SQUIRREL_TIME;
		_squirrel=GameObject.Find("squirrelPrefab");
		_squirrelFollowstarted=false;
		_squirrelFollowended=false;
		mapleWindSimState=0;
		mapleWindSimStep=0.01f;
		maple=GameObject.Find("JapaneseMaple");
		mimosaWindSimState=0;
		mimosaWindSimStep=0.01f;
		mimosa=GameObject.Find("Mimosa");
	}

	// Update is called once per frame
	protected override void internalUpdate () {
		base.internalStart ();
		delaySquirrelCount-=Time.deltaTime;
		// The chase waits for the countdown, an idle cat and no active cutscene, and needs the
		// squirrel object to have been found at start. The started flag stops it from firing
		// again.
		if(delaySquirrelCount<0.0f&&!_squirrelFollowstarted&&_squirrel!=null&&
		   _cat.isIdle()&&transform.root.GetComponent<GameManager>().getActiveCutscene()==null){
			_squirrelFollowstarted=true;
			// gotSquirrel is the callback that stops following when the cat reaches the squirrel.
			_cat.Follow(_squirrel,gotSquirrel,false);
			// welcomeMsg is the callback for this speech, so the tutorial line is shown after it.
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s00_cat"), welcomeMsg);
			delaySquirrelFollowCount=MainConsts.S00_SQUIRREL_FOLLOWING_TIME;
		}
		if(_squirrelFollowstarted&&!_squirrelFollowended){
			delaySquirrelFollowCount-=Time.deltaTime;
			// When the time limit passes, following stops even if the squirrel was not reached.
			// The ended flag stops any further countdown.
			if(delaySquirrelFollowCount<0.0f){
				_squirrelFollowended=true;
				_cat.dontFollow();
			}
		}
		// The step is 0.01 per frame, not per second. The state climbs from 0 past 1 in about 101
		// frames, the step then becomes -0.01 and the state falls past -1. Each frame also rotates
		// the tree by the step in degrees, so it swings about two degrees from one side to the
		// other.
		mapleWindSimState+=mapleWindSimStep;
		if(mapleWindSimState>1.0f||mapleWindSimState<-1.0f){
			mapleWindSimStep*=-1.0f;
		}
		maple.transform.Rotate(0.0f,mapleWindSimStep,0.0f);
		mimosaWindSimState+=mimosaWindSimStep;
		if(mimosaWindSimState>1.0f||mimosaWindSimState<-1.0f){
			mimosaWindSimStep*=-1.0f;
		}
		mimosa.transform.Rotate(0.0f,mimosaWindSimStep,0.0f);
	}
	
	void gotSquirrel(){
		_cat.dontFollow();
	}

	public override void onActivate(bool locChanged){
		base.onActivate(locChanged);
		GameState state=gameObject.transform.root.GetComponent<GameManager>().getState();
		// This runs only while the state reports the game as not initialized. It adds the starting
		// objective and three info entries to the diary, then calls initializeGame.
		if(state.getGameInitialized()==false){
			Diary.getInstance().addText("obj",gameObject.transform.root.GetComponent<GameManager>(),
			                            "txt_obj_title_1","txt_obj_cnt_1",true);
			Diary.getInstance().addText("info",gameObject.transform.root.GetComponent<GameManager>(),
			                            "txt_info_title_1","txt_info_cnt_1",true);
			Diary.getInstance().addText("info",gameObject.transform.root.GetComponent<GameManager>(),
			                            "txt_info_title_2","txt_info_cnt_2",true);
			Diary.getInstance().addText("info",gameObject.transform.root.GetComponent<GameManager>(),
			                            "txt_info_title_3","txt_info_cnt_3",true);
			state.initializeGame();
		}
	}
	
	void welcomeMsg(){
		gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s00_tut1"), null);
	}

	public override void eventHit(GameManager gameManager,GameObject eventObject){
		base.eventHit(gameManager,eventObject);
		if(eventObject.name=="00gotoLocation10") {
			// In the short demo the exit shows the sponsor message: one button goes back to the
			// menu and the other opens the website. Otherwise the exit goes to the corridor scene.
			if(MainConsts.SHORT_DEMO_BLOCK)
				gameManager.getGUIManager().Messages.showMessage(AndroidStringsReader.GetString("general_sponsor") , backToMenu, gotoWebSite, "btn_close", "general_openwww");
			else GameState.getInstance().setScene(gameManager,MainConsts.SCENE_GRANDPA_CORRIDOR_S);
		}
		if(eventObject.name=="areaMaple"){
			transform.root.GetComponent<GUIManager>().setActiveSpeech(AndroidStringsReader.GetString("s00_maple"), endMapleSpeech);
		}
		// The letter objects jump straight to other scenes. Cletter instead shows the credits text
		// with a callback that does nothing.
		if(eventObject.name=="Dletter"){
			GameState.getInstance().setScene(gameManager,MainConsts.SCENE_GRANDPA_INSIDE_S);
		}
		if(eventObject.name=="Eletter"){
			GameState.getInstance().setScene(gameManager,MainConsts.SCENE_SORCRESS_S);
		}
		if(eventObject.name=="Fletter"){
			GameState.getInstance().setScene(gameManager,MainConsts.SCENE_ENGINE_FACTORY_S);
		}
		if(eventObject.name=="Cletter"){
			transform.root.GetComponent<GUIManager>().showMessageAnimated(AndroidStringsReader.GetString("credits"), ()=>{});
		}
		if(eventObject.name=="Gletter"){
			GameState.getInstance().setScene(gameManager,MainConsts.SCENE_ZEPPELIN_S);
		}
	}

	void backToMenu()
	{
		transform.root.GetComponent<GUIManager>().skipToMenu(true);
	}
	
	void gotoWebSite()
	{
		// Opens the page in a new browser window by evaluating JavaScript in the page that hosts
		// the player.
		string url="http://studio.example/ferrum_online.php";
		Application.ExternalEval("window.open('"+url+"','_blank')"); 
	}

	void endMapleSpeech(){
	}

	public override void initSubLocationCameras(){
		base.initSubLocationCameras();
		// On landscape or square screens the rightup camera is removed from the table the base
		// method builds. Hashtable.Remove does nothing if the key is absent.
		if(Screen.width>=Screen.height)
			_subLocationCameras.Remove(CameraPosition.rightup);
	}
}
