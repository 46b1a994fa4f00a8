using UnityEngine;

public class Cutscene : MonoBehaviour {
	public bool _skipable;
	public bool _blocking;
	protected Font mainFont;
	protected Rect skipRect;
	private GUIStyle mainStyle;
	private int _cursorPointer;
	private Texture2D cursorPointer;
	protected Color textColor;

	protected bool _activated;

	private bool _cachedMouseButtonUp = false;

	protected virtual void onStart() {
	}
	
	protected virtual void onUpdate() {
	}
	
	void Start() {
		// Reloads localization from the system language each time a cutscene starts.
		AndroidStringsReader.LoadLocalization("system");

		mainFont = Resources.Load<Font>("berylium bd");
		mainStyle = new GUIStyle();
		mainStyle.font = mainFont;
		mainStyle.fontStyle = FontStyle.Bold;
		// The font scales with the screen: a height of 1080 gives size 72.
		int fontSize = Screen.height/15;
		mainStyle.fontSize = fontSize;

		// set up skip box
		Vector2 skipSize = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("general_skip")));
		// Sized to the label and anchored to the bottom-right corner.
		skipRect = new Rect(Screen.width - skipSize.x, Screen.height - skipSize.y, skipSize.x, skipSize.y);

		_cursorPointer = -1;
		cursorPointer = FindObjectOfType<ResHolder>().FindTexture("cursorPointer");

		textColor = Color.black;

		_activated = false;
		onStart();
	}

	void Update() {
		// OnGUI can run several times per frame, and input is sampled once here. The flag stays
		// set for every OnGUI pass in that frame.
		_cachedMouseButtonUp = Input.GetMouseButtonUp(0);
		// Any key press also counts as a skip.
		_cachedMouseButtonUp |= Input.anyKeyDown;
		onUpdate();
	}
	
	public virtual void StartCutScene() {
		if (GetComponent<Animator>()!=null) {
			GetComponent<Animator>().enabled=true;
		}
		if (transform.root.GetComponent<GameManager>()!=null) {
			transform.root.GetComponent<GameManager>().setActiveCutscene(gameObject);
		}
		_activated = true;
	}
	
	public virtual void finishCutscene() {
		_activated = false;
		if (GetComponent<Animator>()!=null) {
			GetComponent<Animator>().enabled=false;
		}
		if (transform.root.GetComponent<GameManager>()!=null) {
			transform.root.GetComponent<GameManager>().setActiveCutscene(null);
		}
	}
	
	protected virtual void onCutSceneGUI() {
	}
	
	void OnGUI() {
		onCutSceneGUI();
		if (_skipable && _activated) {
			mainStyle.normal.textColor = textColor;
			GUI.Label(skipRect, AndroidStringsReader.GetString("general_skip"), mainStyle);
			
			if (_cachedMouseButtonUp) { 
				onSkip();
			}
		}
		// -1 marks that the cursor has not been set yet, so it is applied only on the first OnGUI.
		if (_cursorPointer == -1) {
			Cursor.SetCursor(cursorPointer, new Vector2(0,0), CursorMode.Auto);
			_cursorPointer = 0;
		}
	}
	
	protected virtual void onSkip() {
	}
}
