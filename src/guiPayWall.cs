/*
 * Runs the paywall scene. Start sets up localisation, game state, the message and speech systems
 * and the layout, in that order, because the layout is derived from the message frame and its
 * scale. OnGUI shows the buy/close message once, draws a licence-key field with an enter button
 * over it, and shows download and loading indicators. Entering a key sends an HTTP request; a
 * matching key marked :PW or :DONE saves "paywall" as "1" and offers a restart. Closing loads the
 * main menu.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIPayWall : MonoBehaviour
{
	public ResHolder rsHolder;
	public MessageSystem Messages;
	public SpeechSystem Speech;
	
	Font mainFont;
	GUIStyle mainStyle;

	Rect LOAD_LEVEL_IND;
	Rect LICENSE_INPUT;
	Rect LICENSE_TEXT;
	Rect LIC_BTN;
	
	// orders delay check
	float orderdelayCount;
	// main scene controls
	bool showStartMsg;
	bool showingStartMsg;
	/// <summary>
	/// True while the licence field and its button are drawn; it is turned off once the paywall
	/// closes or a request result is shown.
	/// </summary>
	string editedLicense;protected Texture2D _btnSmall;
	
	// Cache user input to avoid passing through multiple event handlers in case the player skips away stale input
    private bool   _cachedMouseButtonUp = false;
    /// <summary>
    /// Unlike MessageSystem, the button release is cached here rather than the press, and there is
    /// no initial input delay.
    /// </summary>
    private Vector3 _cachedMousePosition = Vector3.zero;

	// Use this for initialization	
	void Start()
	{
		showStartMsg = true;
		showingStartMsg = true;
		AndroidStringsReader.LoadLocalization("system");
		if(!GameState.getInstance().isLoaded)
			GameState.getInstance().loadSuperVars();
		// initialise orders delay counter
		orderdelayCount = MainConsts.ORDER_CHECK_MENU_GOLD;

		mainFont = Resources.Load<Font>("berylium bd");
		mainStyle = new GUIStyle();
		mainStyle.font = mainFont;
		int _theOffset = Screen.height / 32;
		mainStyle.fontSize = _theOffset;
		Messages.initMessageSystem(mainFont,rsHolder);
		// getScale is valid only after initMessageSystem, and initSpeechSystem needs it, so these
		// calls keep this order.
		float scale = Messages.getScale();
		Cursor.SetCursor(rsHolder.FindTexture("cursorPointer"), new Vector2(0, 0), CursorMode.Auto);
		Speech.initSpeechSystem(scale, mainFont,rsHolder);
		// initialise background music
		GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayDelayed(0.5f);

		// Both indicators share this band, 40% of the way down the screen and 20 pixels tall; if
		// both are active, the loading box is drawn over the download box.
		LOAD_LEVEL_IND = new Rect((int)(Screen.width * 0.3), (int)(Screen.height * 0.4),
			(int)(Screen.width * 0.4), 20);
		// The field and the button are placed relative to the message frame, at 50% and 60% of its
		// height, so they sit inside the paywall message.
		LICENSE_INPUT = new Rect(Messages.theRect().x+Messages.theRect().width*0.35f,
			Messages.theRect().y+Messages.theRect().height*0.5f,
			Messages.theRect().width*0.3f,Messages.theRect().height*0.05f);
		_btnSmall = rsHolder.FindTexture("ramka_btn_small");
		Vector2 sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("paywall_enter")));
		LIC_BTN = new Rect(Messages.theRect().x+(Messages.theRect().width-
		                                         _btnSmall.width/scale)/2,
		                   Messages.theRect().y+Messages.theRect().height*0.6f,
		                   _btnSmall.width/scale,
		                   _btnSmall.height/scale);
		LICENSE_TEXT = new Rect(LIC_BTN.x+(LIC_BTN.width - sz.x)/2,
		                   LIC_BTN.y+(LIC_BTN.height-sz.y)/2,
		                   sz.x,sz.y);

		editedLicense = string.Empty;
		LoadingManager.getInstance().onStartScene();
	}
	
	// WARNING & HACK: Make sure this is executed first, as we cache our user input that is reset 
	// upon the first event handler execution.
	
	void Update()
	{
		_cachedMouseButtonUp 	= Input.GetMouseButtonUp(0);
		_cachedMousePosition 	= Input.mousePosition;
		// updating downloading services
		LoadingManager.getInstance().onUpdate();
	}

	void OnGUI()
	{
		GUI.depth = 1;
		// download indicator
		if(LoadingManager.getInstance().getLastDownloadRequest() != string.Empty)
		{
			GUI.Box(LOAD_LEVEL_IND, LoadingManager.getInstance().getDownloadProgressMessage());
		}
		// loading level indicator
		if(LoadingManager.getInstance().getLastLoadRequest() != string.Empty)
		{
			GUI.Box(LOAD_LEVEL_IND, AndroidStringsReader.GetString("btn_loadinglevel"));
		}
		
		if(showingStartMsg)
		{
			GUI.DrawTexture(LIC_BTN,_btnSmall);
			GUI.Label(LICENSE_TEXT,AndroidStringsReader.GetString("paywall_enter"),mainStyle);
			Vector2 _mPos = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);
			if(_cachedMouseButtonUp && LIC_BTN.Contains(_mPos))
			{
				VerifyLicense();
			}
			// The field is drawn every GUI pass, so typed text accumulates in editedLicense.
			editedLicense = GUI.TextField(LICENSE_INPUT,editedLicense);
		}
		
		// Raised again by ZakupStart and CloseMsg, which brings the buy/close message back on the
		// next GUI pass.
		if(showStartMsg)
		{
			showStartMsg = false;
			Messages.showMessage(AndroidStringsReader.GetString("paywall_info_pc"),
			                     new MessageSystem.ButtonOKClicked(ZakupStart),
				new MessageSystem.ButtonOKClicked(ClosePayWall),"paywall_buy","btn_close");
		}
		// We have handled the mouse input for this frame, so reset our cache.
		_cachedMouseButtonUp		= false;
	}

	void ClosePayWall()
	{
		showingStartMsg = false;
		LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_MAIN_MENU_S);
	}

	void VerifyLicense()
	{
		// Empty input sends no request. The key is URL-escaped before being added to the query
		// string.
		if(editedLicense != null && editedLicense != string.Empty)
		{
			string url = "http://license.example/license_status.php?g="+Uri.EscapeDataString(editedLicense);
			StartCoroutine(WaitForLicRequest(url));
		}
	}
	
	IEnumerator WaitForLicRequest(string url)
	{
		// This starts from the saved state, so a paywall that was already disabled stays disabled
		// even if the request fails.
		bool paywallD = GameState.getInstance().getPaywallDisabled();
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null) 
		{
			// response format: "4444-aaaa-5555-ffcf:PW"
			string[] responseLines = www.text.Split('\n');
			bool licFound = false;
			foreach(string line in responseLines)
			{
				// Each line is trimmed and split at its first colon; the part before it must equal
				// the entered key exactly. For the entered key "k1", the line "k1:DONE" matches
				// and disables the paywall.
				string entry = line.Trim();
				int sep = entry.IndexOf(':');
				string key = sep >= 0 ? entry.Substring(0, sep) : entry;
				if(string.Equals(key, editedLicense, StringComparison.Ordinal))
				{
					// The status check runs on the untrimmed line. A matching key with any other
					// status leaves paywallD unchanged and shows no error.
					if(line.Contains(":PW") || line.Contains(":DONE"))
					{
						paywallD = true;
					}
					licFound = true;
				}
			}
			if(!licFound)
			{
				showingStartMsg = false;
				Messages.showMessage(AndroidStringsReader.GetString("paywall_lic_problem"),
				                     new MessageSystem.ButtonOKClicked(CloseMsg),
					"btn_close");
			}
		}
		// This is also written after a network error, in which case the earlier saved value is
		// stored again.
		GameState.getInstance().addSuperVar("paywall", paywallD?"1":"0");
		if(paywallD)
		{
			showingStartMsg = false;
			Messages.showMessage(AndroidStringsReader.GetString("menu_paywallorderOK"),
			                     new MessageSystem.ButtonOKClicked(GameRestart),
				"menu_paywallorderOK2");
		}
	}

	void CloseMsg()
	{
		// Restores the licence field and the start message after the error message is dismissed.
		showingStartMsg = true;
		showStartMsg = true;
	}

	void ZakupStart() {
		openUrl("http://sites.fastspring.com/examplestore/product/ferrumssecretsPW?referrer=");
		showStartMsg = true;
	}

	void openUrl(string url) {
		// Asks the hosting web page to open the address in a new tab via window.open.
		Application.ExternalEval("window.open('"+url+"','_blank')");
	}
	
	void GameRestart()
	{
		// If the saved scene is the paywall scene, the game moves on to SCENE_DREAM_S; otherwise
		// it marks the state as unloaded and reloads the saved game.
		if(SaveManager.getStringKey("scene") == MainConsts.SCENE_PAYWALL)
		{
			GameState.getInstance().setScene(gameObject.transform.root.GetComponent<GameManager>(),
			                                 MainConsts.SCENE_DREAM_S);
		}
		else
		{
			GameState.getInstance().isLoaded = false;
			GameState.getInstance().LoadGame(null);
		}
	}
}
