/*
 * Draws and drives the in-game overlay of an adventure scene with Unity's immediate-mode GUI. It
 * covers the inventory panel with drag-and-drop of items onto scene targets, the menu, diary, map,
 * hint and skip buttons, a back button for zoomed views, and text routed to the speech, message
 * and diary-page components. Start loads textures, fonts and styles from rsHolder, then
 * calcRectangles turns texture sizes and the screen size into the fixed Rects that both drawing
 * and hit-testing use. Update caches the left-button state and a Y-flipped cursor position once
 * per frame. OnGUI consumes those values in makeInventory, makeGameButtons and handleMovingItem,
 * then clears the button flags so later GUI passes in the same frame do not repeat a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the same GameObject as GameManager, which Start fetches with GetComponent. The public
/// Speech, Messages and rsHolder references must be assigned before Start runs, because Start and
/// calcRectangles use them without null checks. AnimatedMessages, diaryPage and hintEffect are
/// checked for null where calcRectangles and OnGUI use them.
/// </summary>
public class GUIManager : MonoBehaviour{
    //consts
    private const int MAX_INV_SCREEN = 4;

    /// <summary>
    /// Every Texture2D field below is fetched from this holder by name in Start.
    /// </summary>
    public ResHolder rsHolder;//our resources

    //from resources
    private GUIStyle _HOPstyle, _itemStyle, _zoomStyle;

    //font
    private Font mainFont;

    /// <summary>
    /// Cursor images applied by the four cursor setters; each setter passes its own hotspot.
    /// </summary>
    private Texture2D cursorHand;
    private Texture2D cursorMagnifier;
    private Texture2D cursorPointer;
    private Texture2D cursorWalk;

    //references
    private GameState gs;
    private GameManager _gameManager;

    //variables
    private Sprite _selectedSprite;
    /// <summary>
    /// _selectedSprite is the inventory item being dragged from the panel and _selectedSpritePos is
    /// its GUI-space position. (-1,-1) marks no position, and makeInventory draws the item at the
    /// cursor only when neither coordinate is -1.
    /// </summary>
    private Vector2 _selectedSpritePos;
    /// <summary>
    /// True from a mouse-down on an inventory slot until the next mouse-up seen by makeInventory;
    /// while set, slots neither start a new drag nor change the speech text.
    /// </summary>
    private bool _dragging;

    //GUI indicators (were projected to Rect because of screen resizing support)
    private Rect[] INV_INDX;
    /// <summary>
    /// Up and down scroll arrows of the inventory panel; they react to mouse-down, not to a full
    /// click.
    /// </summary>
    private Rect INVUP_IND, INVDOWN_IND;
    private Rect BACK_IND;
    /// <summary>
    /// Screen-space Rects with the top-left origin GUI uses, computed in calcRectangles from
    /// texture sizes divided by the message-system scale. The hint and skip buttons are both
    /// anchored to the bottom-right corner, and HINT_GAUGE_IND overlays that corner.
    /// </summary>
    private Rect INV_BUTTON, HINT_IND, HINT_GAUGE_IND, INSTR_BUTTON, SKIP_BUTTON, MAP_BUTTON, MENU_BUTTON, INVENTORY_ALL, HOP_IND, DIARY_BUTTON, TIMETOMOVE_IND;
    /// <summary>
    /// Frame drawn around a zoomed location, inset 10% from each screen edge.
    /// </summary>
    private Rect ZOOM_BORDER;
    /// <summary>
    /// Index of the first item shown in the four-slot inventory window; items before it, and from
    /// itemShift + MAX_INV_SCREEN on, are not drawn.
    /// </summary>
    private int itemShift;

    //GUI elements
    private Texture2D _invButton;
    private Texture2D _instrButton;
	private Texture2D _hintButton;
	private Texture2D _skipButton;
    private Texture2D _menuButton;
    private Texture2D _mapButton;
    /// <summary>
    /// Two frames for the diary button; makeGameButtons alternates between them while diaryState
    /// counts up, which makes the button blink.
    /// </summary>
    private Texture2D[] _diaryButton;
    private Texture2D _inventoryTexture;
	private Texture2D _border;
    private Texture2D _ramkaSmallTextureInvXL;
	/// <summary>
	/// Five gauge frames indexed by MainConsts.HINT_STEPS minus _hintState, drawn while the hint or
	/// skip button is not ready.
	/// </summary>
	private Texture2D[] _hintGaugeTextures;

    //inventory control
    private bool _showInventory;
    /// <summary>
    /// Name of an item to flash in the inventory, with string.Empty meaning none. forceShowItem
    /// sets it and controlForceShowItem clears it after MainConsts.HINT_ITEM_TIME seconds. While
    /// non-empty it also keeps the panel drawn and makes the panel area block world clicks.
    /// </summary>
    private string _forceShowItem;
    /// <summary>
    /// showItemDelayCount counts down to the next blink toggle; showItemState selects whether the
    /// flashed item is hidden in the current phase.
    /// </summary>
    private float showItemDelayCount;
    private bool showItemState;
    /// <summary>
    /// Zero means the hint or skip button can be used; any other value shows the charging gauge
    /// instead. The value is saved under the hintState key and restored in Start.
    /// </summary>
    private int _hintState;
    /// <summary>
    /// The button handlers keep these two mutually exclusive by turning one off when the other
    /// turns on. Either one makes findIfMouseInterfereWithGUI report the whole screen as covered.
    /// </summary>
    private bool _mapMode, _diaryMode;

    //moving item
    private GameObject _movingItem;
    /// <summary>
    /// _movingItem is a scene object dragged through startMoveItemDrag; it is drawn at the cursor
    /// as _movingItemSprite until handleMovingItem sees the mouse released.
    /// </summary>
    private Sprite _movingItemSprite;

    //instruction stuff
    private bool showingInstruction;

    //for inventory
    private Texture2D _subLocationCamerasSprites;

    //speech system stuff
    public SpeechSystem Speech;

    //messages system
    public MessageSystem Messages;
    public AnimatedMessage AnimatedMessages;

    //diary
    public DiaryPage diaryPage;

    //hint effect
    public GUIHintEffect hintEffect;

    //timetomove indicator
    private int timeToMove;
    /// <summary>
    /// A timeToMove below zero hides the countdown label; setTimeToMove changes it.
    /// </summary>
    private GUIStyle timeToMoveStyle;

    //diary state
    private int diaryState;

    //for optimized mouse calls
    private bool _cachedMouseButtonUp;
    /// <summary>
    /// Left-button edges copied in Update so that every OnGUI pass reads the same values. OnGUI
    /// resets them to false at the end of a pass, so only the first GUI pass after Update sees a
    /// press or release.
    /// </summary>
    private bool _cachedMouseButtonDown;
    private Vector3 _cachedMousePosition;
    /// <summary>
    /// Y is flipped into GUI space: Input.mousePosition counts Y up from the bottom, while GUI
    /// Rects count it down from the top. On a 720-pixel-high screen, a mouse Y of 100 becomes 620.
    /// </summary>
    private Vector2 _cachedMPCorrect; //corrected to "normal" Y coordinate

    //fps counter
    float fps_accum = 0f;
    int fps_frames = 0;
    /// <summary>
    /// Counts down the 0.5-second averaging window; Start primes it so the first reading comes
    /// after half a second.
    /// </summary>
    float fps_timeleft;
    private float fps;

    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor does nothing, and all setup happens in
    /// Start.
    /// </summary>
    public GUIManager()
    {
    }

    public void showMessage(string aTxt, MessageSystem.ButtonOKClicked onClick, string btnID)
    {
        // Passes the text, the OK callback and the button id straight through to the
        // MessageSystem.
        Messages.showMessage(aTxt, onClick, btnID);
    }

    public void showMessage(string txtID, MessageSystem.ButtonOKClicked onClick)
    {
        // Uses btn_close as the button id.
        showMessage(txtID, onClick, "btn_close");
    }

    public void showMessageAnimated(string aTxt, MessageSystem.ButtonOKClicked onClick)
    {
        // Same as showMessage but goes through AnimatedMessages, which is not null-checked here.
        AnimatedMessages.showMessage(aTxt, onClick, "btn_close");
    }

    //initialize the system
    void Start(){
        // The system string table is loaded first because calcRectangles later measures a
        // localized string with it. Every step in Start must come before calcRectangles, which
        // reads the widths of the loaded textures, the font and the style backgrounds.
        AndroidStringsReader.LoadLocalization("system");

        gs = GameState.getInstance();
       _gameManager = gameObject.GetComponent<GameManager>();

       //initialize variables
       _selectedSprite = null;
       _selectedSpritePos = new Vector2(-1, -1);
       _dragging = false;

        //item selection for inventory panel
        itemShift = 0;

        //get our resources
        timeToMove = -1;
		_invButton =  rsHolder.FindTexture("inventory_btn");
        _instrButton =  rsHolder.FindTexture("instr_btn");
		_hintButton =  rsHolder.FindTexture("hint_btn");
		_skipButton =  rsHolder.FindTexture("skip_btn");
        _menuButton =  rsHolder.FindTexture("menu_btn");
        _mapButton =  rsHolder.FindTexture("map_btn");
        _diaryButton = new Texture2D[2];
        _diaryButton[0]=  rsHolder.FindTexture("diary_icon");
        _diaryButton[1] = rsHolder.FindTexture("diary_icon2");
        _inventoryTexture = rsHolder.FindTexture("inventory_a");
        _ramkaSmallTextureInvXL = rsHolder.FindTexture("ramka_small_XL");
		_hintGaugeTextures = new Texture2D[5];
		_hintGaugeTextures[0] = rsHolder.FindTexture("licznik_01_00");
		_hintGaugeTextures[1] = rsHolder.FindTexture("licznik_01_01");
		_hintGaugeTextures[2] = rsHolder.FindTexture("licznik_01_02");
		_hintGaugeTextures[3] = rsHolder.FindTexture("licznik_01_03");
		_hintGaugeTextures[4] = rsHolder.FindTexture("licznik_01_04");

		_border = rsHolder.FindTexture("border");

        //inventory control
        _showInventory = false;
        _forceShowItem = string.Empty;
        _mapMode = false;
        _diaryMode = false;

        //load main font for GUI
        mainFont = Resources.Load<Font>("berylium bd");

        //style for _HOP message
        _HOPstyle = new GUIStyle();
        // calcRectangles derives this style's padding from the size of this background, so the
        // background must be set before that call.
        _HOPstyle.normal.background = _ramkaSmallTextureInvXL;
        _HOPstyle.font = mainFont;
        _HOPstyle.wordWrap = true;
        _HOPstyle.richText = true;

        //item style - just empty
        _itemStyle = new GUIStyle();

        showItemDelayCount = 0;

        _hintState = MainConsts.HINT_STEPS; //inicjujemy z większą rangą niż 0, wtedy playergui odczyta lub nie ustawi zmienną
        // A saved value overrides the starting value; setHintState writes it, so the hint charge
        // carries over between scene starts.
        if (SaveManager.containsKey("hintState"))
        {
            _hintState = SaveManager.getIntKey("hintState");
        }

        //zoom style
        _zoomStyle = new GUIStyle();
        // A 3-pixel border on each side keeps the border texture's edges from stretching when
        // GUI.Box scales it over ZOOM_BORDER.
        _zoomStyle.border.bottom = 3;
        _zoomStyle.border.top = 3;
        _zoomStyle.border.right = 3;
        _zoomStyle.border.left = 3;
        _zoomStyle.normal.background = _border;

        //moving item
        _movingItem = null;

        //load cursors
        cursorPointer = rsHolder.FindTexture("cursorPointer");
        cursorHand = rsHolder.FindTexture("cursorHand");
        cursorMagnifier = rsHolder.FindTexture("cursorMagnifier");
        cursorWalk = rsHolder.FindTexture("cursorWalk");

        //instructions
        showingInstruction = false;
        // Applies the default pointer as soon as the cursor textures are loaded.
        setPointerCursor();

        //time to move style
        timeToMoveStyle = new GUIStyle();
        timeToMoveStyle.font = mainFont;
        timeToMoveStyle.normal.textColor = Color.red;

        //cameras
        _subLocationCamerasSprites = rsHolder.FindTexture("arrow");

        // to get started at once
        fps_timeleft = 0.5f;

        // Lays out all Rects from the loaded textures, so it has to follow every texture, font and
        // style assignment above.
        calcRectangles();
        
        // LoadingManager is notified only after the GUI layout exists.
        LoadingManager.getInstance().onStartScene();
       
    }
    //call when screen resolution and orientation is changes
    private void calcRectangles()
    {
        //calculate rectangles depending on resource state and window size
        Messages.initMessageSystem(mainFont, rsHolder);
        // AnimatedMessages is optional here, but Messages and Speech are required. Messages is
        // initialised before its scale is read on the next step.
        if (AnimatedMessages != null)
        {
            AnimatedMessages.initMessageSystem(mainFont, rsHolder);
        }

        // Every texture size below is divided by this scale, so a 200-pixel-wide texture at scale
        // 2 occupies 100 GUI pixels.
        float scale = Messages.getScale();
        Speech.initSpeechSystem(scale, mainFont, rsHolder);
        if (diaryPage != null)
        {
            diaryPage.initMessageSystem(getMainFont(), rsHolder);
        }

        //depending on scale calculate paddings in HOS frame
        _HOPstyle.padding.left = (int)(0.163f * _HOPstyle.normal.background.width / scale);
        _HOPstyle.padding.right = _HOPstyle.padding.left;
        _HOPstyle.padding.top = (int)(0.0418f * _HOPstyle.normal.background.height / scale);

        // Panel size in GUI pixels at the origin. A 5-pixel margin is added to each slot below and
        // to the panel itself further down.
        Rect inInvRect = new Rect(0, 0, _inventoryTexture.width / scale, _inventoryTexture.height / scale);
       
        INV_INDX = new Rect[MAX_INV_SCREEN];
        // Four slots are stacked down the panel, each at fixed fractions of the panel size. With a
        // 400x800 panel texture at scale 2 (200x400 GUI pixels), slot 0 sits at x = 5 + 200 *
        // 0.1869 = 42.38 and y = 5 + 400 * 0.1613 = 69.52, with size 65.54 x 56.2.
        INV_INDX[0] = new Rect(5 + inInvRect.width * 0.1869f, 5 + inInvRect.height * 0.1613f, inInvRect.width * 0.3277f, inInvRect.height * 0.1405f);
        INV_INDX[1] = new Rect(5 + inInvRect.width * 0.1869f, 5 + inInvRect.height * 0.3569f, inInvRect.width * 0.3277f, inInvRect.height * 0.1405f);
        INV_INDX[2] = new Rect(5 + inInvRect.width * 0.1869f, 5 + inInvRect.height * 0.5567f, inInvRect.width * 0.3277f, inInvRect.height * 0.1405f);
        INV_INDX[3] = new Rect(5 + inInvRect.width * 0.1869f, 5 + inInvRect.height * 0.7471f, inInvRect.width * 0.3277f, inInvRect.height * 0.1405f);

        // The arrows sit above the first slot and below the last one, sharing a column offset.
        INVUP_IND = new Rect(5 + inInvRect.width * 0.2184f, 5 + inInvRect.height * 0.0603f, inInvRect.width * 0.2548f, inInvRect.height * 0.1041f);
        INVDOWN_IND = new Rect(5 + inInvRect.width * 0.2184f, 5 + inInvRect.height * 0.8897f, inInvRect.width * 0.2548f, inInvRect.height * 0.1041f);

        // Base size is 10% of the shorter screen side, which is 72 pixels on a 1280x720 screen.
        float butWidth = Screen.width > Screen.height ? Screen.height*0.1f : Screen.width*0.1f;
        Rect inOCRect = new Rect(Screen.width - 3 * butWidth - 10, 5, (int)butWidth, (int)butWidth);
        // Only the size of inOCRect is used here. On 1280x720 the back button lands at x = 1152 -
        // 79.2 = 1072.8 and y = 72 + 7.2 = 79.2, and is 72 pixels square.
        BACK_IND = new Rect(Screen.width * 0.9f - inOCRect.width * 1.1f, Screen.height * 0.1f + inOCRect.height * 0.1f, inOCRect.width, inOCRect.height);
        // INV_BUTTON, INSTR_BUTTON and INVENTORY_ALL all start at (5,5), so the panel opens
        // directly under the inventory button.
        INV_BUTTON = new Rect(5, 5, _invButton.width / scale, _invButton.height / scale);
		HINT_IND = new Rect(Screen.width - _hintButton.width / scale - 5, Screen.height - _hintButton.height / scale - 5, _hintButton.width / scale, _hintButton.height / scale);
		SKIP_BUTTON = new Rect(Screen.width - _skipButton.width / scale - 5, Screen.height - _skipButton.height / scale - 5, _skipButton.width / scale, _skipButton.height / scale);

        // Sized for a three-digit count plus the localized label, then right-aligned 5 pixels in
        // from the top-right corner.
        Vector2 msgSize = timeToMoveStyle.CalcSize(new GUIContent("999" + AndroidStringsReader.GetString("general_ttm")));
        TIMETOMOVE_IND = new Rect(Screen.width - msgSize.x - 5, 5, msgSize.x, msgSize.y);

		//gauge indicator on the right border of the hint and skip buttons
		float width = _hintGaugeTextures[0].width/scale;
		// Right-aligned like the hint button and dropped 7.14% of the hint button's height below
		// that button's top edge.
		HINT_GAUGE_IND = new Rect(Screen.width - width - 5, Screen.height - _hintButton.height /scale -5 + 0.0714f*_hintButton.height /scale, width, _hintGaugeTextures[0].height/scale);

        MENU_BUTTON = new Rect(5, Screen.height - _menuButton.height / scale - 5, _menuButton.width / scale, _menuButton.height / scale);
        INSTR_BUTTON = new Rect(5, 5, _instrButton.width / scale, _instrButton.height / scale);
        // The diary button sits right of the menu button with a 10% gap, and the map button
        // overlaps the last 10% of the diary button. Both are flush with the bottom edge, unlike
        // the 5-pixel margin of the menu button.
        DIARY_BUTTON = new Rect(MENU_BUTTON.x + MENU_BUTTON.width * 1.1f, Screen.height - _diaryButton[0].height / scale, _diaryButton[0].width / scale, _diaryButton[0].height / scale);
        MAP_BUTTON = new Rect(MENU_BUTTON.x + MENU_BUTTON.width * 1.1f + DIARY_BUTTON.width*0.9f, Screen.height - _mapButton.height / scale, _mapButton.width / scale, _mapButton.height / scale);

        // The panel gets the same 5-pixel margin as its slots, so hit-testing matches the drawn
        // texture.
        inInvRect.x += 5;
        inInvRect.y += 5;
        INVENTORY_ALL = inInvRect;
     
        // The HOP frame spans 70% of the screen width, keeps the frame texture's aspect ratio and
        // ends at the bottom edge, shifted left by the skip button's width. On a 1280-wide screen
        // its width is 896.
        float aspect = (float)_ramkaSmallTextureInvXL.width / _ramkaSmallTextureInvXL.height;
        float width2 = (int)(Screen.width * 0.7);
        float height = (int)(width2 / aspect);
        HOP_IND = new Rect(Screen.width - width2 - SKIP_BUTTON.width, Screen.height - height, width2, height);
        // Font size follows screen height, so 720 / 45 gives 16.
        _HOPstyle.fontSize = Screen.height / 45;

        ZOOM_BORDER = new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f);
    }

    //check if current cursor position collides with buttons
    public bool findIfMouseInterfereWithGUI(Vector3 mousePos)
    {
        //if map is open, cursor is outside the screen
        if (_mapMode || _diaryMode)
        {
            return true;
        }
        // Converts to GUI space before testing. The map button counts only while GameManager
        // reports a non-empty minimap setting. The panel area counts only while the inventory is
        // open or an item is flashing, not merely while dragging.
        Vector3 mpcorr = new Vector3(mousePos.x, Screen.height - mousePos.y);
        if (INV_BUTTON.Contains(mpcorr) || HINT_IND.Contains(mpcorr) || DIARY_BUTTON.Contains(mpcorr) || MENU_BUTTON.Contains(mpcorr) || (_gameManager.getMiniMapEnabled() != string.Empty && MAP_BUTTON.Contains(mpcorr)))
		{
			return true;
		}

        // The speech, message and diary-page areas block clicks only while they hold active text.
        if (Speech.getActiveSpeechTop() != null )
        {
           if (Speech.theRectTop().Contains(mpcorr))
            {
                return true;
            }
        }
        if (Messages.getActiveMessage() != null)
        {
            if (Messages.theRect().Contains(mpcorr))
            {
                return true;
            }
        }
        if (diaryPage != null && diaryPage.getActiveMessage()!=null)
        {
            if (diaryPage.theRect().Contains(mpcorr))
            {
                return true;
            }
        }
        // The back button area blocks clicks only while GameManager reports the zoom border, the
        // same condition that draws ZOOM_BORDER.
        if (_gameManager.getIsZoomInBorder() && BACK_IND.Contains(mpcorr))
        {
            return true;
        }
        if (_showInventory || _forceShowItem != string.Empty)
        {
            if (INVENTORY_ALL.Contains(mpcorr))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Samples the mouse once per frame for OnGUI, which can run several times per frame, and
    /// drives LoadingManager on each frame.
    /// </summary>
    void Update()
    {
        _cachedMouseButtonUp = Input.GetMouseButtonUp(0);
        _cachedMouseButtonDown = Input.GetMouseButtonDown(0);
        _cachedMousePosition = Input.mousePosition;
        _cachedMPCorrect = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);

        LoadingManager.getInstance().onUpdate();

        if (MainConsts.DEBUG_MODE)
        {
            fps_timeleft -= Time.deltaTime;
            // Adds each frame's instantaneous rate scaled by timeScale. With 0.02-second frames at
            // timeScale 1, each frame adds 50, so after the 0.5-second window the shown average is
            // 50.
            fps_accum += Time.timeScale / Time.deltaTime;
            ++fps_frames;
            if (fps_timeleft <= 0.0)
            {
                fps = (fps_accum / fps_frames);
                fps_timeleft = 0.5f;
                fps_accum = 0;
                fps_frames = 0;
            }
        }
        
    }

    //draw the GUI
    private void OnGUI()
    {
        // Depth 3 puts this GUI behind GUI drawn with lower depth values.
        GUI.depth = 3;

        //for debug build - reset function
        if (MainConsts.DEBUG_MODE)
        {
            if (GUI.Button(new Rect(Screen.width - 150, Screen.height * 0.4f, 150, 20), "Reset Scene"))
            {
                gs.resetScene(_gameManager);
            }
        }

        // The inventory and game buttons show when no cutscene is active, or when the active one
        // has a Cutscene component whose _blocking is false. A cutscene object without that
        // component hides them.
        if (_gameManager.getActiveCutscene() == null || (_gameManager.getActiveCutscene().GetComponent<Cutscene>() != null && !_gameManager.getActiveCutscene().GetComponent<Cutscene>()._blocking))
        {
            //border for zoom location
            if (_gameManager.getIsZoomInBorder())
            {
                GUI.Box(ZOOM_BORDER, string.Empty, _zoomStyle);
            }
            //inventory button
            GUI.DrawTexture(INV_BUTTON, _invButton);

            //inventory
            if (_showInventory || _dragging || _forceShowItem != string.Empty)
            {
                // The panel stays drawn during a drag even after the cursor leaves it, so
                // makeInventory still sees the release and can finish the drop.
                makeInventory();
            }

            makeGameButtons();
            // Runs after makeInventory in the same pass, so both act on the same cached release.
            handleMovingItem(); //here we can change _showInventory

        }

        //mini map
        if (_mapMode && _gameManager.getActiveMiniGame() == null && _gameManager.getActiveCutscene() == null)
        {
            // The map and diary require no minigame and no cutscene at all, which is stricter than
            // the button block above.
            MiniMap.showMiniMap(_gameManager);
        }

        //diary
        if (_diaryMode && _gameManager.getActiveMiniGame() == null && _gameManager.getActiveCutscene() == null)
        {
            Diary.getInstance().showDiary(_gameManager);
        }

        // When both are set, a pending load request's text replaces the download progress text.
        string downloadInfo = string.Empty;
        if (LoadingManager.getInstance().getLastDownloadRequest() != string.Empty)
        {
            downloadInfo = LoadingManager.getInstance().getDownloadProgressMessage();
        }
        if (LoadingManager.getInstance().getLastLoadRequest() != string.Empty)
        {
            downloadInfo = AndroidStringsReader.GetString("btn_loadinglevel");
        }
        // Comparing with the current bottom speech avoids restarting the same speech on every GUI
        // pass.
        if (downloadInfo != string.Empty && Speech.getActiveSpeechBottom()!=downloadInfo)
        {
            setActiveSpeech(downloadInfo, null, Color.blue, FontStyle.Normal, false);
        }
        // Clearing here means only the first OnGUI pass after Update acts on a press or release;
        // later passes in the same frame see false.
        _cachedMouseButtonUp = false;
        _cachedMouseButtonDown = false;

        //draw hint effect
        if (hintEffect)
        {
            hintEffect.drawHint();
        }

        if (timeToMove >= 0)
        {
            GUI.Label(TIMETOMOVE_IND, AndroidStringsReader.GetString("general_ttm" )+ timeToMove.ToString(), timeToMoveStyle);
        }

        //debug fps
        if (MainConsts.DEBUG_MODE)
        {
            GUI.Label(new Rect(200, Screen.height - 30, 30, 30), "" + fps, timeToMoveStyle);
        }
    }

    //make inventory
    private void makeInventory()
    {
        // Draws the panel, finishes or updates a panel drag, walks all items to draw the visible
        // window of four, and finally handles the scroll arrows.
        GUI.DrawTexture(INVENTORY_ALL, _inventoryTexture);

		//during dragging we need only the first selection - because it is continuous drag
		if (_dragging && _selectedSprite != null && _cachedMouseButtonUp)
		{
			// The raw mouse position is used because ScreenPointToRay expects bottom-left screen
			// coordinates. The drag ends on release whether or not a target accepts it; an
			// accepted drop hands the sprite and target to GameManager.dragItem.
			GameObject foundObject = findIfRaycastingSprite(_cachedMousePosition);

			if (foundObject != null && foundObject.GetComponent<TargetItem>() != null && foundObject.GetComponent<TargetItem>().isObjectAccepted(_gameManager,_selectedSprite.name)){
				_gameManager.dragItem(_selectedSprite,foundObject);
			}
            _dragging = false;
			// Clears the bottom speech line that named the item when the drag began.
			turnOffSpeech(false);
            _selectedSprite = null;

            // Restores the system cursor that was hidden when the drag began.
            Screen.showCursor = true;
        }

        if (_dragging && _selectedSprite != null)
        {
			_selectedSpritePos = _cachedMPCorrect;
        }

        // x counts every item in inventory order and y counts only the visible ones, so y indexes
        // INV_INDX. With itemShift 2 and six items, items 2 to 5 fill slots 0 to 3.
        Sprite tItem = gs.getFirstItem();
        int x = 0;
        int y = 0;

        while (tItem != null)
        {
            if (x >= itemShift && x < itemShift + MAX_INV_SCREEN)
            {
                //custom fot dragging sprite (it has not normal path where inv sprites lie)
                if (tItem == _selectedSprite && _selectedSpritePos.x != -1 && _selectedSpritePos.y != -1 && _dragging && !ItemsLogic.canbeUsedImmediately(tItem))
                {
                    // A dragged item follows the cursor at its texture's full pixel size, with its
                    // top-left corner at the cursor. Items that ItemsLogic says can be used
                    // immediately stay in their slot instead.
                    Rect dragRect = new Rect(_selectedSpritePos.x, _selectedSpritePos.y, tItem.texture.width, tItem.texture.height);

                    GUI.DrawTexture(dragRect, tItem.texture);
                }
                else
                {
                    bool showfaded = false;
                    if (_forceShowItem!=string.Empty && tItem.name == _forceShowItem)
                    {
                        // Each toggle flips showItemState and rearms the countdown to
                        // MainConsts.HINT_ITEM_FREQ, so the flashed item is alternately hidden and
                        // shown.
                        showItemDelayCount -= Time.deltaTime;
                        if (showItemDelayCount < 0)
                        {
                            showItemState = !showItemState;
                            showItemDelayCount = MainConsts.HINT_ITEM_FREQ;
                        }
                        if (showItemState)
                        {
                            showfaded = true;
                        }
                    }

                    if (!showfaded)
                    {
                        // Clicking a slot shows the used text with the localized item name and
                        // asks GameManager to use the item.
                        if (GUI.Button(INV_INDX[y], tItem.texture, _itemStyle))
                        {
                            setActiveSpeech(AndroidStringsReader.GetString("btn_used") + AndroidStringsReader.GetString(tItem.name), null, Color.blue, FontStyle.Normal, false);
                            _gameManager.useItem(tItem);
                        }
                        // Multi-part items carry their required count as the single character
                        // after _multi in the name. For an item named key_multi3 with two pieces
                        // held, the label reads 2/3.
                        if (tItem.name.Contains("_multi"))
                        {
                            string multiplesStr = tItem.name.Substring(tItem.name.IndexOf("_multi") + 6, 1);
                            string currentPiecesStr = gs.getSpriteCount(tItem.name).ToString();
                            GUI.Label(INV_INDX[y], currentPiecesStr + "/" + multiplesStr);
                        }
                    }
                }
                //when dragging do not change active speech, youre still dragging item
                if (!_dragging)
                {
					// A mouse-down inside a visible slot starts a drag, names the item in the
					// bottom speech line and hides the system cursor.
					if (_cachedMouseButtonDown && INV_INDX[y].Contains(_cachedMPCorrect))
                    {
                        setActiveSpeech(AndroidStringsReader.GetString(tItem.name), null, Color.blue, FontStyle.Normal, false);

                        _dragging = true;
                        _selectedSprite = tItem;
						_selectedSpritePos = _cachedMPCorrect;

                        Screen.showCursor = false;
                    }
                }
                // y advances only for items inside the window, while x advances for every item.
                y++;
            }
            x++;

            tItem = gs.getNextItem();
        }

        // Scrolling reacts to mouse-down while the cursor is over an arrow and moves the window by
        // one item per press.
        if (itemShift > 0)
        {
            if (INVUP_IND.Contains(_cachedMPCorrect))
            {
                if (_cachedMouseButtonDown)
                {
                    itemShift--;
                }
            }
        }
        // Scrolling down stops once the last four items are in view. With 6 items itemShift can
        // reach 2.
        if (itemShift < gs.getItemCount() - MAX_INV_SCREEN)
        {
            if (INVDOWN_IND.Contains(_cachedMPCorrect))
            {
                if (_cachedMouseButtonDown)
                {
                    itemShift++;
                }
            }
        }

    }

    /// <summary>
    /// Handles hover-opening of the inventory, the buttons for each mode and the diary button's
    /// blink counter. Whether the hint or the skip button appears depends on the kind of minigame.
    /// </summary>
    private void makeGameButtons()
    {
        //buttons are not shown when we are in minigame
        if (_gameManager.getActiveMiniGame() == null)
        {
            //show or hide inventory
            if (_showInventory == false && INV_BUTTON.Contains(_cachedMPCorrect))
            {
                // Hovering over the inventory button opens the panel without a click. The panel
                // closes once the cursor leaves INVENTORY_ALL, which shares its top-left corner
                // with the button.
                _showInventory = true;
            }
            else if (_showInventory == true && !INVENTORY_ALL.Contains(_cachedMPCorrect))
            {
                _showInventory = false;
            }
        }

        //instruction button
        if (_gameManager.getActiveMiniGame() != null && _gameManager.getActiveMiniGame().GetComponent<miniGameManager>().isActive())  //show instruction info only if minigame is active
        {
            // Shown only for an active minigame. showingInstruction stays true until the message's
            // OK callback instructionEnd runs.
            if (GUI.Button(INSTR_BUTTON, _instrButton, _itemStyle))
            {
                showingInstruction = true;
                showMessage(_gameManager.getActiveMiniGame().GetComponent<miniGameManager>().getInstructions(), instructionEnd);
            }
        }

        //Menu Button
        if (GUI.Button(MENU_BUTTON, _menuButton, _itemStyle))
        {
            // Saves before leaving, because endGame is false.
            skipToMenu(false);
        }

        //diary button
        if (_gameManager.getActiveMiniGame() == null)
        {
            // diaryState / 50 % 2 switches frames every 50 counts: at 120 the index is 2 % 2 = 0,
            // and at 170 it is 3 % 2 = 1.
            if (GUI.Button(DIARY_BUTTON, _diaryButton[(diaryState/50)%2], _itemStyle))
            {
                _diaryMode = !_diaryMode;
                if (_diaryMode)
                {
                    _mapMode = false;
                }
            }
        }

        //moving diary button
        if (diaryState > 0)
        {
            // Counting starts only after startDiaryBlink sets 1 and advances once per call here,
            // which means once per GUI pass. Past 2000 it drops to 0, which stops the blink.
            diaryState++;
        }
        if (diaryState > 2000)
        {
            diaryState = 0;
        }

        //map button
        if (_gameManager.getMiniMapEnabled() != string.Empty && _gameManager.getActiveMiniGame() == null && _gameManager.getActiveCutscene() == null)
        {
            if (GUI.Button(MAP_BUTTON, _mapButton, _itemStyle))
            {
                _mapMode = !_mapMode;
                if (_mapMode)
                {
                    _diaryMode = false;
                }
            }
        }

		//_HOP button, skip button enabled only when we are not in HOP screen
        if (_gameManager.getActiveMiniGame() == null || _gameManager.getActiveMiniGame().GetComponent<HOPManager>() != null)
        {
			// The hint button appears when there is no minigame or the minigame has a HOPManager;
			// any other minigame gets the skip button.
			showHintButton();
        }
        else
        {
			showSkipButton();
        }

        // The back button for zoomed views is handled regardless of the minigame.
        drawCamerasButtons();
    }

    /// <summary>
    /// Unless the game has ended, saves the game state and serializes each ItemInfo in the scene,
    /// then loads the main menu scene.
    /// </summary>
    public void skipToMenu(bool endGame)
    {

       if (!endGame)
       {
        gs.SaveGame(_gameManager);
        ItemInfo[] items = FindObjectsOfType<ItemInfo>();
        foreach (ItemInfo item in items)
        {
            item.Serialize();
        }
          }
        LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_MAIN_MENU_S);
    }

    private void instructionEnd()
    {
        showingInstruction = false;
    }

    public bool isInstruction()
    {
        return showingInstruction;
    }

    /// <summary>
    /// Nothing is drawn on EASY difficulty. With _hintState at 0 a click requests a hint; otherwise
    /// the button only shows the hint text and the gauge shows the charge.
    /// </summary>
    private void showHintButton()
    {
        if (gs != null && gs.getDifficultyLevel() != (int)AndroidGameManager.DIFFICULTY_LEVEL.EASY)
        {
            // With no valid next hint the paid and free hint paths are blocked and hovering shows
            // the "no hint" text.
            bool noValidHint = !_gameManager.getHintsManager().isNextHintValid(_gameManager);
            if (_hintState == 0)
            {
                // The tutorial check runs on each GUI pass while the hint is ready and the game
                // state is loaded; showTutorial does nothing once show_tutorial is set.
                if (gs.isLoaded)
                {
                    showTutorial();
                }
                if (GUI.Button(HINT_IND, _hintButton, _itemStyle))
                {
                    //HINT STEPS
                    //first condition returns true if a new hint is being displayed and still not collected
                    bool hintOk = false;
                    bool endMsg = false;
                    // A hint that was already shown but not collected is shown again without
                    // spending anything.
                    if (_gameManager.getHintsManager().hintWasShowed())
                    {
                        endMsg = _gameManager.getHintsManager().showHint();
                    }
                    else if (!noValidHint)
                    {
                        // Outside free-to-play, a valid hint costs nothing.
                        if (!MainConsts.FREE2PLAY)
                        {
                            hintOk = _gameManager.getHintsManager().showHint();
                            endMsg = hintOk;
                        }
                        else
                        {
                            //free 2 play
                            if (gs.getSuperVar("free_hints") != null && int.Parse(gs.getSuperVar("free_hints")) > 0)
                            {
                                // free_hints is stored as a string super variable and parsed here.
                                // A positive count is used before any gold is charged.
                                int actual = int.Parse(gs.getSuperVar("free_hints")) - 1;
                                gs.addSuperVar("free_hints", actual.ToString());
                                hintOk = _gameManager.getHintsManager().showHint();
                                if (hintOk)
                                {
                                    gs.addSuperVar("free_hints", actual.ToString());
                                }
                                endMsg = hintOk;

                            }
                            else if (PaymentManager.getInstance().canBuy(gs, "hint"))
                            {
                                // With no free hints left, gold is charged only after showHint
                                // returns true.
                                hintOk = _gameManager.getHintsManager().showHint();
                                if (hintOk)
                                {
                                    PaymentManager.getInstance().buyItem(gs, "hint");
                                }
                                endMsg = hintOk;
                            }
                            else
                            {
                                // Not enough gold: tells the player how much gold they have and
                                // what a hint costs.
                                setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_hint_costs") + PaymentManager.getInstance().getPrice("hint").ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_you_need_more2"), () =>
                                {
                                }, false);
                                endMsg = true;
                            }
                        }
                    }
                }
            }
            else
            {
                if (GUI.Button(HINT_IND, _hintButton, _itemStyle))
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_hint"), null, Color.blue, FontStyle.Normal, false);
                }
                // The index HINT_STEPS - _hintState stays within the five textures only while
                // _hintState is between HINT_STEPS - 4 and HINT_STEPS.
                GUI.DrawTexture(HINT_GAUGE_IND, _hintGaugeTextures[MainConsts.HINT_STEPS - _hintState]);
            }

            // Hovering shows a no-hint notice whenever no hint is valid. The cost or free-hint
            // notice appears only in free-to-play.
            if ((HINT_IND.Contains(_cachedMPCorrect)))
            {
                if (noValidHint)
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_noHint"), null, false);
                }
                else
                {
                    if (MainConsts.FREE2PLAY)
                    {
                        if (_gameManager.getHintsManager().hintWasShowed() || (gs.getSuperVar("free_hints") != null && int.Parse(gs.getSuperVar("free_hints")) > 0))
                        {
                            setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_hint_free"), () =>
                            {
                            }, false);
                        }
                        else if (PaymentManager.getInstance().canBuy(gs, "hint"))
                        {
                            setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_hint_costs") + PaymentManager.getInstance().getPrice("hint").ToString() +AndroidStringsReader.GetString("general_gold"), () =>
                            {
                            }, false);
                        }
                        else
                        {
                            setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_hint_costs") + PaymentManager.getInstance().getPrice("hint").ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_you_need_more2"), () =>
                            {
                            }, false);
                        }
                    } //here not needed as opposite of free2play player can not buy hints

                }
            }
        }
    }

    /// <summary>
    /// Runs only until the show_tutorial super variable exists; dontShowTutorial creates it when
    /// the message calls it back.
    /// </summary>
    private void showTutorial()
    {
        //first time show HINT information
        if (gs.getSuperVar("show_tutorial") == null)
        {
            if (_gameManager.getHintsManager() != null)
            {
                string tutorialMessage =_gameManager.getHintsManager().getAndExecuteTutorial();
                if (tutorialMessage != null)
                {
                    // The message gets two callbacks and two button ids. dontShowTutorial is the
                    // first callback, and the second does nothing.
                    Messages.showMessage(AndroidStringsReader.GetString(tutorialMessage), dontShowTutorial, () =>
                    {
                    }, "general_close", "general_show");
                }
            }
        }
    }

    private void dontShowTutorial()
    {
        gs.addSuperVar("show_tutorial", "1");
    }

    /// <summary>
    /// Mirrors showHintButton for minigames without a HOPManager, on every difficulty except EASY.
    /// Outside free-to-play a ready skip is free; in free-to-play it spends one free hint or buys a
    /// hint item.
    /// </summary>
    private void showSkipButton()
    {
        if (gs.getDifficultyLevel() != (int)AndroidGameManager.DIFFICULTY_LEVEL.EASY)
        {
            //skip make only if we have minigame active
            if (_hintState == 0)
            {
                if (GUI.Button(SKIP_BUTTON, _skipButton, _itemStyle))
                {
                    if (!MainConsts.FREE2PLAY)
                    {
                        _gameManager.forceMiniGameSkip();
                    }
                    else
                    {
                        if (gs.getSuperVar("free_hints") != null && int.Parse(gs.getSuperVar("free_hints")) > 0)
                        {
                            int actual = int.Parse(gs.getSuperVar("free_hints")) - 1;
                            gs.addSuperVar("free_hints", actual.ToString());
                            _gameManager.forceMiniGameSkip();
                        }
                        else if (PaymentManager.getInstance().canBuy(gs, "hint"))
                        {
                            // Here payment comes first, and the skip happens only if buyItem
                            // returns true, which is the reverse order of the hint path.
                            bool buy = PaymentManager.getInstance().buyItem(gs, "hint");

                            if (buy)
                            {
                                _gameManager.forceMiniGameSkip();
                            }

                        }
                        else
                        {
                            setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_skip_costs") + PaymentManager.getInstance().getPrice("hint").ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_you_need_more2"), () =>
                            {
                            }, false);
                        }
                    } //here not needed as opposite of free2play player can not buy hints
                }
            }
            else
            {
                if (GUI.Button(SKIP_BUTTON, _skipButton, _itemStyle))
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_skipBtn"), null, Color.blue, FontStyle.Normal, false);
                }
                // Same gauge as the hint button, drawn at HINT_GAUGE_IND because both buttons
                // share the corner.
                GUI.DrawTexture(HINT_GAUGE_IND, _hintGaugeTextures[MainConsts.HINT_STEPS - _hintState]);
            }
            // The hover texts exist only in free-to-play.
            if (MainConsts.FREE2PLAY && (SKIP_BUTTON.Contains(_cachedMPCorrect)))
            {
                if (gs.getSuperVar("free_hints") != null && int.Parse(gs.getSuperVar("free_hints")) > 0)
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_skip_free"), () =>
                    {
                    }, false);
                }
                else if (PaymentManager.getInstance().canBuy(gs, "hint"))
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_skip_costs") + PaymentManager.getInstance().getPrice("hint").ToString() + AndroidStringsReader.GetString("general_gold"), () =>
                    {
                    }, false);
                }
                else
                {
                    setActiveSpeech(AndroidStringsReader.GetString("general_have") + gs.getGold().ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_skip_costs") + PaymentManager.getInstance().getPrice("hint").ToString() + AndroidStringsReader.GetString("general_gold") + "\n" + AndroidStringsReader.GetString("general_you_need_more2"), () =>
                    {
                    }, false);
                }
            }
        }
    }

    /// <summary>
    /// Shown only while a location is current and GameManager has a zoomed object. Pressing it
    /// moves to the location's main sublocation camera.
    /// </summary>
    private void drawCamerasButtons()
    {
        if (_gameManager.getCurrentLocation() != null && _gameManager.getZoomedObject() != null)
        {
            LocationInfo _info = _gameManager.getCurrentLocation().GetComponent<LocationInfo>();
            // The Hashtable is keyed by CameraPosition values, and the main entry is cast to
            // SublocationCamera.
            Hashtable cameraList = _info.getSublocationCameras();

            //here we must take sprite
            if (GUI.Button(BACK_IND, _subLocationCamerasSprites, _itemStyle))
            {
                _gameManager.goToCameraSubLocation((SublocationCamera)cameraList[CameraPosition.main],true);
            }
        }
    }

    /// <summary>
    /// Casts a 100-unit ray from the main camera through a bottom-left-origin screen point. Returns
    /// the first hit object that has a TargetItem, or null. RaycastAll returns hits in no
    /// particular order, so with overlapping targets the chosen one is not necessarily the nearest.
    /// </summary>
    public GameObject findIfRaycastingSprite(Vector2 point)
    {
        RaycastHit[] hits;
        Ray ray = Camera.main.ScreenPointToRay(point);
        hits = Physics.RaycastAll(ray, 100f);

        foreach (RaycastHit rh in hits)
        {
			if (rh.collider != null && rh.transform.gameObject.GetComponent<TargetItem>()!=null)
			{
				
				MainConsts.DebugLog("item dragging hit: "+rh.transform.name);
                return rh.transform.gameObject;
            }
        }
        return null;
    }

    public void forceShowItem(string anItem)
    {
        // Stopping by name restarts the timer, so repeated calls extend the flash rather than
        // ending it early. String-based StopCoroutine only affects coroutines started with the
        // string overload, which the start below also uses.
        StopCoroutine("controlForceShowItem");
        _forceShowItem = anItem;
        itemShift = 0; //show item
        Rect rect = getItemRect(anItem);

        // An all-zero Rect from getItemRect means the item is not in the current window. The loop
        // moves the window one item at a time until the item shows or itemShift reaches the item
        // count. With seven items and the target at index 5, shifts 0 and 1 miss; shift 2 shows
        // items 2 to 5 and finds the target in slot 3.
        while (rect.width == 0 && rect.height == 0 && rect.x == 0 && rect.y == 0 && (++itemShift) < gs.getItemCount())
        {
            rect = getItemRect(anItem);
        }
        StartCoroutine("controlForceShowItem");
    }

    IEnumerator controlForceShowItem()
    {
        // Clearing the name ends the blink and lets the panel close once nothing else keeps it
        // open.
        yield return new WaitForSeconds(MainConsts.HINT_ITEM_TIME);
        _forceShowItem = string.Empty;
    }

    /// <summary>
    /// Uses the same window arithmetic as makeInventory, so the Rect matches where the item is
    /// drawn. An item outside the window or not held gives an all-zero Rect.
    /// </summary>
    public Rect getItemRect(string itemName)
    {
        Sprite tItem = gs.getFirstItem();

        int x = 0;
        int y = 0;

        while (tItem != null)
        {
            if (x >= itemShift && x < itemShift + MAX_INV_SCREEN)
            {
                if (tItem.name == itemName)
                {
                    return (INV_INDX[y]);
                }

                y++;
            }
            x++;

            tItem = gs.getNextItem();
        }
        return new Rect(0, 0, 0, 0);
    }

    //retrieve GUI style
    public GUIStyle getHOPGUIStyle()
    {
        return _HOPstyle;
    }

    //retrieve font
    public Font getMainFont()
    {
        return mainFont;
    }

    public void setPointerCursor()
    {
        // Each cursor has its own hotspot in texture pixels; the pointer's hotspot is its top-left
        // corner.
        Cursor.SetCursor(cursorPointer, new Vector2(0, 0), CursorMode.Auto);
    }

    public void setMagnifierCursor()
    {
        Cursor.SetCursor(cursorMagnifier, new Vector2(8, 7), CursorMode.Auto);
    }

    public void setHandCursor()
    {
        Cursor.SetCursor(cursorHand, new Vector2(16, 16), CursorMode.Auto);
    }

    public void setWalkCursor()
    {
        Cursor.SetCursor(cursorWalk, new Vector2(16, 16), CursorMode.Auto);
    }

    /*
	 * Inventory control.
	 * Fix to reset first inventory item showed (it persisted between game runs)
	 */
    public void resetItemShift()
    {
        itemShift = 0;
    }

    //hint state
    public void setHintState(int hs)
    {
        // Stores the value and persists it at once under hintState, which Start reads back.
        _hintState = hs;

        // for saving hint count
        SaveManager.setIntKey("hintState", getHintState());
    }

    public int getHintState()
    {
        return _hintState;
    }

    //Getters

    public Rect getHOPRect()
    {
        return HOP_IND;
    }

    /// <summary>
    /// Hides the scene object's renderer and the system cursor, then loads a sprite with the
    /// object's name from Resources/_Sprites to draw at the cursor. A missing sprite throws a
    /// UnityException. handleMovingItem ends the drag on the next release.
    /// </summary>
    public void startMoveItemDrag(GameObject mItem)
    {
        _movingItem = mItem;

        //turn off the item
        if (_movingItem.GetComponent<ItemInfo>() != null)
        {
            _movingItem.GetComponent<ItemInfo>().setRendererActive(false);
        }

        _movingItemSprite = Resources.Load<Sprite>("_Sprites/" + mItem.name);

        if (_movingItemSprite == null)
        {
            throw new UnityException("No sprite: " + mItem.name);
        }

        Screen.showCursor = false;
    }

    private void handleMovingItem()
    {
        // On release, the object under the cursor receives the sprite through GameManager.dragItem
        // if its TargetItem accepts the moving object's name.
        if (_movingItem != null)
        {
			//during dragging we need only the first selection - because it is continuous drag
			if (_cachedMouseButtonUp)
			{
                GameObject foundObject = findIfRaycastingSprite(_cachedMousePosition);
				bool mouseOverTargetItem = false;

				if (foundObject != null && foundObject.GetComponent<TargetItem>() != null && foundObject.GetComponent<TargetItem>().isObjectAccepted(_gameManager,_movingItem.name)){
					MainConsts.DebugLog("item dragging hit: "+foundObject.name);
					mouseOverTargetItem = true;
					_gameManager.dragItem(_movingItemSprite,foundObject);
				}

               //when we are not dragging - turn on the item again
              
                if( _movingItem.GetComponent<ItemInfo>() != null)
                 {
                    // The item's renderer and collider come back only if the drop was not
                    // accepted; an accepted drop leaves the item hidden.
                    _movingItem.GetComponent<ItemInfo>().setRendererAndColliderActive(!mouseOverTargetItem);
                 }
          

                _movingItem = null;
                Screen.showCursor = true;
                // Unloads the sprite that startMoveItemDrag loaded.
                Resources.UnloadAsset(_movingItemSprite);
            }
            else if (_movingItemSprite != null)
            {
                // While the item is held, the sprite is drawn with its top-left corner at the
                // cursor, at the texture's pixel size.
                Rect dragRect = new Rect(_cachedMPCorrect.x, _cachedMPCorrect.y, _movingItemSprite.texture.width, _movingItemSprite.texture.height);
                
                GUI.DrawTexture(dragRect, _movingItemSprite.texture);
            }
        }
    }

    //call speech system methods to avoid static stuff in Location and items
    public void setActiveSpeech(string aTxt, SpeechSystem.SpeechFinished sEv = null)
    {
        // These forwarders let other code reach the SpeechSystem through this component.
        Speech.setActiveSpeech(aTxt, sEv);
    }

    public void setActiveSpeech(string aTxt, SpeechSystem.SpeechFinished sEv, bool isTop)
    {
        Speech.setActiveSpeech(aTxt, sEv,isTop);
    }

    public void setActiveSpeechById(string anID, SpeechSystem.SpeechFinished sEv = null)
    {
       Speech.setActiveSpeechById(anID, sEv);
    }

    public void setActiveSpeech(string aTxt, SpeechSystem.SpeechFinished sEv, Color specialColor, FontStyle style, bool isTop)
    {
        Speech.setActiveSpeech(aTxt, sEv, specialColor,style, isTop);
    }

    public void turnOffSpeech(bool top)
    {
        Speech.turnOffSpeech(top);
    }

    //set hint stuff
    public void hintToScreenPoint(float cX, float cY)
    {
        // The hint effect starts at the top centre of the hint button and heads for the given
        // point.
        hintEffect.setGotoPoint(HINT_IND.x+HINT_IND.width/2.0f,HINT_IND.y,cX,cY);
        hintEffect.setState(true);
    }

    //for hints that does NOT currently use HINT button
    public void additionalHintToScreenPoint(float cX, float cY)
    {
        hintEffect.setAdditionalGotoPoint(cX, cY);
    }

    public void removeCurrentHint()
    {
        if (hintEffect)
        {
            hintEffect.setState(false);
        }
    }

    public void setTimeToMove(int ttm)
    {
        // A negative value hides the countdown label in OnGUI.
        timeToMove = ttm;
    }

    public bool isDragging()
    {
        return _dragging;
    }

    public void startDiaryBlink()
    {
        // Any positive value starts the counter in makeGameButtons, which resets it to 0 after
        // 2000.
        diaryState = 1;//start blink
    }

    public void stopDiaryBlink()
    {
        diaryState = 0;//stop blink
    }

    //we need to check it from the outsite to kill map when we enter another location
    public bool getMapMode()
    {
       return _mapMode;
    }

    public void turnOffMap()
    {
        _mapMode = false;
    }

}
