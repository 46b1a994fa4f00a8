/*
 * Keeps the player's diary: three keyed collections, objectives ("obj"), notes ("note") and info
 * ("info"), each mapping a title string ID to a content string ID, and draws them as an
 * immediate-mode GUI page. A lazily created singleton holds them. The first call to any method
 * taking a GameManager loads the collections from the game state and builds the layout, and
 * addText writes the changed collection back through setSpecialTexts. showDiary uses GUI calls, so
 * it must run inside OnGUI. It draws the selected page, lists titles, shows the chosen content and
 * switches pages through margin tabs. Any kind other than "obj" or "info" is treated as a note.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Diary
{
	private Diary(){}
	
	static Diary theDiary = null;
	public static Diary getInstance()
	{
        if (theDiary == null)
            theDiary = new Diary();
		
		return theDiary;
	}

	/// <summary>
	/// Drops the loaded entries when the saved ones are wiped, so a new game starts with an empty diary.
	/// </summary>
	public static void reset()
	{
		theDiary = null;
	}
	
	private Dictionary<string, string> _Objectives;
	private Dictionary<string, string> _Notes;
	private Dictionary<string, string> _Info;
	private Dictionary<string, Texture2D> _Textures;
	/// <summary>
	/// Title of the most recently added objective; it is drawn bold and the other objectives
	/// italic. Empty once that objective is removed.
	/// </summary>
	private string currentObjectiveID;
	
	/// <summary>
	/// Set by init; until then the collections and rects are unset.
	/// </summary>
	private bool _firstInit;

    /// <summary>
    /// Selects the page and its background texture; _currentContent is the content ID shown on the
    /// right, empty meaning nothing is selected.
    /// </summary>
    private string _currentKind;
    private string _currentContent;
    
	//drawData
	private Rect BACK_RECT;
	private Rect NOTES_RECT;
	private Rect INFO_RECT;
    private Rect TEXTURE_RECT;
    private Rect LEFTTITLE_RECT;
    private Rect RIGHTTITLE_RECT;
    private Rect RIGHT_CONTENT_RECT;
    private Rect RIGHT_MARGIN_UP_RECT;
    private Rect RIGHT_MARGIN_DOWN_RECT;
    private Rect LEFT_MARGIN_RECT;
    private Rect[] LEFT_LINES;
	/// <summary>
	/// Static styles are rebuilt by initRects, so they follow the screen height at first use.
	/// </summary>
	private static GUIStyle _MainTitleStyle = null;
    private static GUIStyle _ContentStyle = null;

	public void showDiary(GameManager gm)
	{
        if (!_firstInit)
            init(gm);

        gm.getGUIManager().stopDiaryBlink();

		// Input.mousePosition counts Y from the bottom, while GUI rects count from the top, hence
		// the flip.
		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		GUI.DrawTexture(TEXTURE_RECT, _Textures[_currentKind]);
		GUI.Label(LEFTTITLE_RECT, AndroidStringsReader.GetString(getMainTitleId()), _MainTitleStyle);

		//draw chosen dict
		int count = 0;
		Dictionary<string, string> chosenDict = selectTheDict();
		// Each title takes the next of the ten LEFT_LINES rects, so a page can show at most ten
		// entries.
		foreach(string titleID in chosenDict.Keys)
		{
			// The content style is shared, so its font style is set again for every line.
			if(chosenDict == _Objectives && titleID != currentObjectiveID)
				_ContentStyle.fontStyle = FontStyle.Italic;
			else if(chosenDict == _Objectives)
				_ContentStyle.fontStyle = FontStyle.Bold;
			else
				_ContentStyle.fontStyle = FontStyle.Normal;
			GUI.Label(LEFT_LINES[count], AndroidStringsReader.GetString(titleID), _ContentStyle);
			count++;
		}
		
		if(_currentContent != string.Empty)
			GUI.Label(RIGHT_CONTENT_RECT, AndroidStringsReader.GetString(_currentContent), _ContentStyle);
		
		//userInput
		if(Input.GetMouseButtonDown(0))
		{
			count = 0;
			// Hit testing walks the keys in the same order as drawing, so line N maps to the Nth
			// key.
			foreach(string titleID in selectTheDict().Keys)
			{
				if(LEFT_LINES[count].Contains(mousePos))
				{
					_currentContent = selectTheDict()[titleID];
				}
				count++;
			}

            string oldKind = _currentKind;
			// The tests are not exclusive; a later match overrides an earlier one.
			if(LEFT_MARGIN_RECT.Contains(mousePos))
				_currentKind = "obj";
            // The upper and lower right margins are tested in order.
            if (RIGHT_MARGIN_UP_RECT.Contains(mousePos))
                _currentKind = "note";
			if(RIGHT_MARGIN_DOWN_RECT.Contains(mousePos))
				_currentKind = "info";

            // Switching page clears the selected content, which belongs to the old page's
            // collection.
            if (oldKind != _currentKind)
                _currentContent = string.Empty;
		}
	}

	/// <summary>
	/// Shows the new entry in a popup with a callback that does nothing, and adds it without
	/// blinking, since the popup already draws attention.
	/// </summary>
	public void addTextWithDiaryPageMsg(string Kind, GameManager gm, string titleID, string contentID)
	{
		if(!_firstInit)
			init(gm);

        gm.getGUIManager().diaryPage.showMessage(AndroidStringsReader.GetString(titleID) + "\n\n" + AndroidStringsReader.GetString(contentID),
            delegate()
            {
			    return;
            }, "btn_close");

        addText(Kind, gm, titleID, contentID, false);
	}

	public void addTextWithDiaryPageMsg(string Kind, GameManager gm, string titleID, string contentID, MessageSystem.ButtonOKClicked onClick)
	{
		if(!_firstInit)
			init(gm);

        gm.getGUIManager().diaryPage.showMessage(AndroidStringsReader.GetString(titleID) + "\n\n" + AndroidStringsReader.GetString(contentID),
            onClick, "btn_close");
        
        addText(Kind, gm, titleID, contentID, false);
	}

	public void addText(string Kind, GameManager gm, string titleID, string contentID, bool blinkButton)
	{
		if(!_firstInit)
			init(gm);

        bool newText = false;
		// A new objective becomes the current one; updating an existing title only replaces its
		// content.
		if(Kind == "obj")
		{
			if(_Objectives.ContainsKey(titleID))
				_Objectives[titleID] = contentID;
			else
			{
				_Objectives.Add(titleID, contentID);
                newText = true;
				currentObjectiveID = titleID;
			}
			// The whole collection is handed back to the game state after each change.
			gm.getState().setSpecialTexts(Kind, _Objectives);
		}
		else if(Kind == "info")
		{
			if(_Info.ContainsKey(titleID))
				_Info[titleID] = contentID;
			else
			{
				_Info.Add(titleID, contentID);
                newText = true;
			}
			gm.getState().setSpecialTexts(Kind, _Info);
		}
		else
		{
			if(_Notes.ContainsKey(titleID))
				_Notes[titleID] = contentID;
			else
			{
				_Notes.Add(titleID, contentID);
                newText = true;
			}
			gm.getState().setSpecialTexts(Kind, _Notes);
		}

        // Blinks only when asked to and only for a title not already present.
        if (blinkButton && newText)
            gm.getGUIManager().startDiaryBlink();
	}

	/// <summary>
	/// Removing a title that is not present does nothing, since Dictionary.Remove just returns
	/// false.
	/// </summary>
	public void removeText(string Kind, GameManager gm, string titleID)
	{
		if(!_firstInit)
			init(gm);

		if(Kind == "obj")
		{
			_Objectives.Remove(titleID);
			
			if(titleID == currentObjectiveID)
				currentObjectiveID = string.Empty;
		}
		else if(Kind == "info")
			_Info.Remove(titleID);
		else
			_Notes.Remove(titleID);
	}
	
	public bool HasTextWithTitle(string titleID, string Kind)
	{
		// Before init the entries are those of the saved game.
		if(!_firstInit)
			return GameState.getInstance().getSpecialTexts(Kind == "obj" || Kind == "info" ? Kind : "note").ContainsKey(titleID);

		// After init the in-memory collections are checked.
		if(Kind == "obj")
			return _Objectives.ContainsKey(titleID);

		if(Kind == "info")
			return _Info.ContainsKey(titleID);

		return _Notes.ContainsKey(titleID);
	}

	/// <summary>
	/// Loads the three collections and the last saved objective from the game state, then fetches
	/// one background texture per page from the root GUIManager's resources.
	/// </summary>
	private void init (GameManager gm)
	{
		_Objectives = gm.getState().getSpecialTexts("obj");
		_Notes = gm.getState().getSpecialTexts("note");
		_Info = gm.getState().getSpecialTexts("info");
		currentObjectiveID = gm.getState().getLastSavedSpecialTextId("obj");

		_Textures = new Dictionary<string, Texture2D>();
		_Textures.Add("obj", gm.gameObject.transform.root.GetComponent<GUIManager>().rsHolder.FindTexture("diary1"));
		_Textures.Add("note", gm.gameObject.transform.root.GetComponent<GUIManager>().rsHolder.FindTexture("diary2"));
		_Textures.Add("info", gm.gameObject.transform.root.GetComponent<GUIManager>().rsHolder.FindTexture("diary3"));

        _currentKind = "obj";
        _currentContent = string.Empty;
		initRects(gm);
		_firstInit = true;
	}

	private void initRects(GameManager gm)
	{
		// The "obj" texture sets the aspect ratio of every page, so all three textures should
		// share its proportions.
		float ratio = (float)_Textures["obj"].width / _Textures["obj"].height;
		
		float w;
		float h;
		// The book fills 90% of the screen's shorter side. E.g. 1280x720 with ratio 1.6 gives
		// h=648, w=1036, x=122, y=18: centred horizontally, with a quarter of the spare height
		// above.
		if(Screen.width < Screen.height)
		{
			w = (int)(Screen.width * 0.90f);
			h = (int)(w / ratio);
		}
		else
		{
			h = (int)(Screen.height * 0.90f);
			w = (int)(h * ratio);
		}
		
		
		float x = (Screen.width - w) / 2;
		float y = (Screen.height - h) / 4;
		TEXTURE_RECT = new Rect(x, y, w, h);
		
		BACK_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.03f, TEXTURE_RECT.y + TEXTURE_RECT.height * 0.06f,
			TEXTURE_RECT.width * 0.06f, TEXTURE_RECT.height * 0.5f);
		
		NOTES_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.91f, TEXTURE_RECT.y + TEXTURE_RECT.height * 0.06f,
			TEXTURE_RECT.width * 0.06f, TEXTURE_RECT.height * 0.5f);
		
		INFO_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.91f, TEXTURE_RECT.y + TEXTURE_RECT.height * 0.06f,
			TEXTURE_RECT.width * 0.06f, TEXTURE_RECT.height * 0.7f);

		LEFTTITLE_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.11f, TEXTURE_RECT.y + TEXTURE_RECT.height * 0.295f,
			TEXTURE_RECT.width * 0.29f, TEXTURE_RECT.height * 0.025f);

		RIGHTTITLE_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.615f, TEXTURE_RECT.y + TEXTURE_RECT.height * 0.295f,
			TEXTURE_RECT.width * 0.29f, TEXTURE_RECT.height * 0.025f);

		LEFT_LINES = new Rect[10];
		// Ten title rows start at 36.4% of the page height, each 2.3% tall and spaced 4.6% apart.
		for(int i = 0; i < 10; i++)
			LEFT_LINES[i] = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.11f,
			                         TEXTURE_RECT.y + TEXTURE_RECT.height * 0.364f + 0.046f * i * TEXTURE_RECT.height,
			                         TEXTURE_RECT.width * 0.29f, TEXTURE_RECT.height * 0.023f);

        RIGHT_CONTENT_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.6f,
                                      TEXTURE_RECT.y + TEXTURE_RECT.height * 0.365f,
                                      TEXTURE_RECT.width * 0.30f,
                                      TEXTURE_RECT.height * 0.47f);

        LEFT_MARGIN_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.03f,
                                      TEXTURE_RECT.y + TEXTURE_RECT.height * 0.06f,
                                      TEXTURE_RECT.width * 0.04f, TEXTURE_RECT.height * 0.9f);

        // The right margin is split into an upper tab area (notes) and a lower one (info), with a
        // small gap between them.
        RIGHT_MARGIN_UP_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.92f,
                                      TEXTURE_RECT.y + TEXTURE_RECT.height * 0.06f,
                                      TEXTURE_RECT.width * 0.04f, TEXTURE_RECT.height * 0.49f);

        RIGHT_MARGIN_DOWN_RECT = new Rect(TEXTURE_RECT.x + TEXTURE_RECT.width * 0.92f,
                                      TEXTURE_RECT.y + TEXTURE_RECT.height * 0.53f,
                                      TEXTURE_RECT.width * 0.04f, TEXTURE_RECT.height * 0.4f);

		_MainTitleStyle = new GUIStyle();
		_MainTitleStyle.font = gm.getGUIManager().getMainFont();
		// E.g. a 720-pixel screen gives a title size of 18 and a content size of 15.
		_MainTitleStyle.fontSize = Screen.height / 38;

		_ContentStyle = new GUIStyle();
		_ContentStyle.font = gm.getGUIManager().getMainFont();
		_ContentStyle.fontSize = (int)(_MainTitleStyle.fontSize * 0.85f);
        _ContentStyle.wordWrap = true;
	}

	/// <summary>
	/// Maps the current page to its heading's string ID; anything but "obj" and "info" counts as
	/// notes.
	/// </summary>
	private string getMainTitleId()
	{
		if(_currentKind == "obj")
			return "general_objectives";
		if(_currentKind == "info")
			return "general_infos";
		return "general_notes";
	}

	/// <summary>
	/// Same mapping as getMainTitleId, returning the collection for the current page.
	/// </summary>
	private Dictionary<string, string> selectTheDict()
	{
		if(_currentKind == "obj")
			return _Objectives;
		if(_currentKind == "info")
			return _Info;
		return _Notes;
	}
}
