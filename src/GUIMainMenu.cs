/*
 * Draws and runs the main menu scene with Unity's immediate-mode GUI. Start works out every
 * rectangle and style once from the screen size. Update caches the mouse state and, while the gold
 * dialog is open, polls pending gold orders. OnGUI draws one of three dialogs (main menu, new-game
 * difficulty or gold purchase), chosen by the _selectNewGameMode and _goldMode flags. Clicks come
 * from the mouse state cached in Update and are cleared at the end of OnGUI, so each release acts
 * in at most one OnGUI pass. A gold purchase adds a new GUID to the comma-separated gold_guid
 * super var, and a later status reply whose lines start with those GUIDs credits gold and removes
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start dereferences rsHolder, Messages and Speech directly, so all three must be assigned in the
/// scene before it runs.
/// </summary>
public class GUIMainMenu: MonoBehaviour
{
    // 3D Resources
    public ResHolder rsHolder;

    // Textures resources
    private Texture2D _btnTexture;
    /// <summary>
    /// Frame for the three large option buttons; its pixel size, divided by the message-system
    /// scale, sets the size of every DIFF_ rectangle.
    /// </summary>
    private Texture2D _bigbtnTexture;


    // Fonts resources
    private Font mainFont;
    /// <summary>
    /// mainStyle is used for button captions, smallStyle for secondary lines at three quarters of
    /// that size, and whiteStyle for the bottom-corner links.
    /// </summary>
    private GUIStyle mainStyle;
    private GUIStyle whiteStyle;
    private GUIStyle smallStyle;

    // Graphics rects;
    private Rect TITLE_RECT;
    private Texture2D titleText;
    /// <summary>
    /// The four right-hand buttons are stacked top to bottom; MENU_Cancel and MENU_Done reuse the
    /// second and third slots.
    /// </summary>
    private Rect MENU_0;
    private Rect MENU_1;
    private Rect MENU_2;
    private Rect MENU_3;
    private Rect MENU_Cancel;
    private Rect MENU_Done;
    private Rect TEXT_0;
    private Rect TEXT_1;
    private Rect TEXT_2;
    private Rect TEXT_3;
    private Rect TEXT_Cancel;
    private Rect TEXT_Done;
    /// <summary>
    /// Three large centered buttons, shared by the difficulty dialog and the gold purchase dialog.
    /// </summary>
    private Rect DIFF_0;
    private Rect DIFF_1;
    private Rect DIFF_2;
    private Rect TEXT_3a;
    private Rect DIFF_TEXT_0;
    private Rect DIFF_TEXT_1;
    private Rect DIFF_TEXT_2;
    private Rect DIFF_INFO_0;
    private Rect DIFF_INFO_1;
    private Rect DIFF_INFO_2;

    /// <summary>
    /// Shared box for both the download progress text and the level-loading text.
    /// </summary>
    private Rect LOAD_LEVEL_IND;

    private Rect ANKIETA_RECT;
    private Rect VER_RECT;
    private Rect _goldRect;

    //Ravens
    private float ravensDelayCount;

    /// <summary>
    /// Modal message popups; Start initialises it and takes the icon scale from it.
    /// </summary>
    public MessageSystem Messages;

    /// <summary>
    /// Speech bubble. Each dialog sets its text on every GUI pass.
    /// </summary>
    public SpeechSystem Speech;

    // Contituer of main menu
    private bool _selectNewGameMode;
    /// <summary>
    /// _selectNewGameMode is tested first in OnGUI, so it wins if both flags are set.
    /// </summary>
    private bool _goldMode;
    /// <summary>
    /// When true, the gold dialog shows the package buttons even though pending order GUIDs exist.
    /// </summary>
    private bool _forceOrderMode;

    /// <summary>
    /// Seconds left until the next order status request; it counts down only while _goldMode is
    /// true.
    /// </summary>
    private float orderdelayCount;
    
    /// <summary>
    /// Set every frame in Update and cleared at the end of OnGUI, so a release is handled only by
    /// the first OnGUI pass of that frame.
    /// </summary>
    private bool _cachedMouseButtonUp;
    private Vector3 _cachedMousePosition;


    /// <summary>
    /// Builds every style and rectangle once, so a later change of resolution is not reflected
    /// until the scene reloads.
    /// </summary>
    void Start()
    {
        // Localization has to be loaded before the GetString calls below measure text sizes.
        AndroidStringsReader.LoadLocalization("system");
        ravensDelayCount = UnityEngine.Random.value;

        // Super vars are loaded only on the first visit, while GameState is not yet marked loaded.
        if (!GameState.getInstance().isLoaded)
        {
            GameState.getInstance().loadSuperVars();
        }

        _selectNewGameMode = false;
        _goldMode = false;
        _forceOrderMode = false;
        orderdelayCount = MainConsts.ORDER_CHECK_MENU_GOLD;

        _btnTexture = rsHolder.FindTexture("ramka_btn");
        _bigbtnTexture = rsHolder.FindTexture("ramka_btn_big");
        mainFont = Resources.Load<Font>("berylium bd");

        mainStyle = new GUIStyle();
        mainStyle.font = mainFont;
        // Integer division: a 1080-pixel-high screen gives 33, so smallStyle gets (int)(24.75) =
        // 24.
        int defaultFontSize = Screen.height / 32;
        mainStyle.fontSize = defaultFontSize;

        smallStyle = new GUIStyle();
        smallStyle.font = mainFont;
        smallStyle.fontSize = (int)(mainStyle.fontSize * 0.75f);


        // Geometry
        float btnAspect = ((float)_btnTexture.width) / _btnTexture.height;
        float w, h;
        // The button size is 15% of the shorter screen side, keeping the texture's aspect. For
        // example, at 1920x1080 with a 2:1 texture, h = 162 and w = 324.
        if (Screen.width < Screen.height)
        {
            w = (int)(Screen.width * 0.15);
            h = (int)(w / btnAspect);
        }
        else
        {
            h = (int)(Screen.height * 0.15);
            w = (int)(h * btnAspect);
        }

        // Leaves a quarter of a button width of margin on the right; in the example above, x =
        // 1920 - 405 = 1515.
        float x = Screen.width - (w * 1.25f);

        // Rows start at 0.5, 2, 3.5 and 5 button heights, so half a button height separates them.
        MENU_0 = new Rect(x, h * 0.5f, w, h);
        MENU_1 = new Rect(x, h * 2f, w, h);
        MENU_2 = new Rect(x, h * 3.5f, w, h);
        MENU_3 = new Rect(x, h * 5f, w, h);
        MENU_Cancel = MENU_1;
        MENU_Done = MENU_2;

        Vector2 neu_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_new")));
        Vector2 cont_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_continue")));
        Vector2 bonus_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_bonuses")));
        Vector2 gold_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_buy_gold")));

        Vector2 speProm0 = new Vector2();
        // Picks the third-slot caption by the same conditions as showMainMenuDlg, so the measured
        // text is the text that gets drawn.
        if (MainConsts.DEMO_BLOCK)
        {
            speProm0 = smallStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_demo")));
        }
        else if (MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled())
        {
            speProm0 = smallStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_unlock")));
        }
        else
        {
            speProm0 = smallStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_unlock_done")));
        }


        Vector2 cancel_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_cancel")));
        Vector2 done_sz = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("menu_done")));
        // Measured with four digits in place of the gold amount.
        Vector2 goldno_sz = mainStyle.CalcSize(new GUIContent("9999" + AndroidStringsReader.GetString("general_gold_short")));
        Vector2 goldhave_sz = mainStyle.CalcSize(new GUIContent("9999" + AndroidStringsReader.GetString("general_gold_short")));

        Messages.initMessageSystem(mainFont, rsHolder);
        // Large textures are divided by this scale, so the title and option buttons follow the
        // message system's sizing.
        float iscale = Messages.getScale();

        titleText = rsHolder.FindTexture("LOGO2");
        TITLE_RECT = new Rect(Screen.width * 0.05f, Screen.height * 0.15f, titleText.width / iscale, titleText.height / iscale);

        // Each caption is centered in its button: x + (w - textWidth) / 2, and likewise
        // vertically. The extra 1 raises it by half a pixel.
        TEXT_0 = new Rect(x + (w - cont_sz.x) / 2, h * 0.5f + (h - cont_sz.y - 1) / 2, cont_sz.x, cont_sz.y);
        TEXT_1 = new Rect(x + (w - neu_sz.x) / 2, h * 2f + (h - neu_sz.y) / 2, neu_sz.x, neu_sz.y);
        TEXT_2 = new Rect(x + (w - bonus_sz.x) / 2, h * 3.5f + (h - bonus_sz.y) / 2, bonus_sz.x, bonus_sz.y);
        // The gold caption's vertical offset is the button height minus the heights of both gold
        // lines, making room for the balance line drawn in _goldRect.
        TEXT_3 = new Rect(x + (w - gold_sz.x) / 2, h * 5f + 2 * (h - goldhave_sz.y - gold_sz.y) / 2, gold_sz.x, gold_sz.y);
        TEXT_3a = new Rect(x + (w - speProm0.x) / 2, h * 5f + (h - speProm0.y) / 2, speProm0.x, speProm0.y);
        // 40% of the screen wide, 20 pixels high, starting at 30% across and 40% down.
        LOAD_LEVEL_IND = new Rect((int)(Screen.width * 0.3), (int)(Screen.height * 0.4), (int)(Screen.width * 0.4), 20);

        TEXT_Cancel = new Rect(x + (w - cancel_sz.x) / 2, h * 2f + (h - cancel_sz.y - 1) / 2, cancel_sz.x, cancel_sz.y);
        TEXT_Done = new Rect(x + (w - done_sz.x) / 2, h * 3.5f + (h - done_sz.y - 1) / 2, done_sz.x, done_sz.y);
        // The balance line sits one third of the leftover height below the top of the fourth
        // button.
        _goldRect = new Rect(x + (w - gold_sz.x) / 2, h * 5f + (h - goldno_sz.y) / 3, goldno_sz.x, goldno_sz.y);

        // The hotspot is the texture's top-left corner.
        Cursor.SetCursor(rsHolder.FindTexture("cursorPointer"), new Vector2(0, 0), CursorMode.Auto);

        Speech.initSpeechSystem(iscale, mainFont, rsHolder);

        // Option buttons are drawn at 80% of the scaled texture size.
        float ssw = 0.8f * _bigbtnTexture.width / iscale;
        float ssh = 0.8f * _bigbtnTexture.height / iscale;

        // Horizontally centered, with tops at 15%, 45% and 75% of the screen height.
        DIFF_0 = new Rect((Screen.width - ssw) / 2f, 0.15f * Screen.height, ssw, ssh);
        DIFF_1 = new Rect((Screen.width - ssw) / 2f, 0.45f * Screen.height, ssw, ssh);
        DIFF_2 = new Rect((Screen.width - ssw) / 2f, 0.75f * Screen.height, ssw, ssh);

        // The heading area is inset 10% from the left and 20% from the top of its button; the info
        // areas below start 42% down the same button.
        DIFF_TEXT_0 = new Rect(DIFF_0.x + (DIFF_0.width * 0.1f), DIFF_0.y + (DIFF_0.height * 0.2f), DIFF_0.width * 0.9f, DIFF_0.height * 0.8f);
        DIFF_TEXT_1 = new Rect(DIFF_1.x + (DIFF_1.width * 0.1f), DIFF_1.y + (DIFF_1.height * 0.2f), DIFF_1.width * 0.9f, DIFF_1.height * 0.8f);
        DIFF_TEXT_2 = new Rect(DIFF_2.x + (DIFF_2.width * 0.1f), DIFF_2.y + (DIFF_2.height * 0.2f), DIFF_2.width * 0.9f, DIFF_2.height * 0.8f);

        DIFF_INFO_0 = new Rect(DIFF_0.x + (DIFF_0.width * 0.1f), DIFF_0.y + (DIFF_0.height * 0.42f), DIFF_0.width * 0.9f, DIFF_0.height * 0.6f);
        DIFF_INFO_1 = new Rect(DIFF_1.x + (DIFF_1.width * 0.1f), DIFF_1.y + (DIFF_1.height * 0.42f), DIFF_1.width * 0.9f, DIFF_1.height * 0.6f);
        DIFF_INFO_2 = new Rect(DIFF_2.x + (DIFF_2.width * 0.1f), DIFF_2.y + (DIFF_2.height * 0.42f), DIFF_2.width * 0.9f, DIFF_2.height * 0.6f);

        Vector2 ankietaSize = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("general_anieta")));
        // Bottom edge at 90% of the screen height, 5% in from the left.
        ANKIETA_RECT = new Rect(Screen.width * 0.05f, (Screen.height * 0.9f) - ankietaSize.y, ankietaSize.x, ankietaSize.y);

        Vector2 verSize = mainStyle.CalcSize(new GUIContent(AndroidStringsReader.GetString("general_eula") + " " + MainConsts.VERSION_STR));
        // Right-aligned, with its bottom edge at 99% of the screen height.
        VER_RECT = new Rect(Screen.width - verSize.x, (Screen.height * 0.99f) - verSize.y, verSize.x, verSize.y);

        whiteStyle = new GUIStyle();
        whiteStyle.font = mainStyle.font;
        whiteStyle.fontSize = mainStyle.fontSize;
        whiteStyle.normal.textColor = Color.white;
        
        // Starts the camera's audio half a second after the scene starts; GameObject.Find returns
        // null if no object has this name.
        GameObject.Find("Main Camera").audio.PlayDelayed(0.5f);

        // The loading manager is told the scene has started only after all of the menu has been
        // set up.
        LoadingManager.getInstance().onStartScene();
    }


    /// <summary>
    /// Input.GetMouseButtonUp is true only during the frame of the release. OnGUI can run several
    /// times per frame, so the value is captured here and consumed there.
    /// </summary>
    void Update()
    {
        _cachedMouseButtonUp = Input.GetMouseButtonUp(0);
        _cachedMousePosition = Input.mousePosition;

        // The loading manager advances on every frame, whichever dialog is showing.
        LoadingManager.getInstance().onUpdate();

        // While the gold dialog is open the orders are checked every ORDER_CHECK_MENU_GOLD seconds.
        if (_goldMode)
        {
            orderdelayCount -= Time.deltaTime;
            if (orderdelayCount <= 0)
            {
                orderdelayCount = MainConsts.ORDER_CHECK_MENU_GOLD;
                checkOrdersStatus();
            }
        }
    }


    /// <summary>
    /// Called once per GUI event; only one dialog is drawn, chosen by the mode flags.
    /// </summary>
    void OnGUI()
    {
        // OnGUI scripts with a lower depth are drawn over this menu.
        GUI.depth = 3;

        // The logo is drawn only on the plain main menu, because the other dialogs use the center
        // of the screen.
        if (!_selectNewGameMode && !_goldMode)
        {
            GUI.DrawTexture(TITLE_RECT, titleText);
        }

        if (_selectNewGameMode)
        {
            showNewGameLevelDiffDlg();
        }
        else if (_goldMode)
        {
            showGoldDlg();
        }
        else
        {
            showMainMenuDlg();
        }

        // Both indicators use the same rectangle, so if a download and a load are pending
        // together, the loading box is drawn over the progress box.
        if (LoadingManager.getInstance().getLastDownloadRequest() != string.Empty)
        {
            GUI.Box(LOAD_LEVEL_IND, LoadingManager.getInstance().getDownloadProgressMessage());
        }

        if (LoadingManager.getInstance().getLastLoadRequest() != string.Empty)
        {
            GUI.Box(LOAD_LEVEL_IND, AndroidStringsReader.GetString("btn_loadinglevel"));
        }

        // Consumes the click so later OnGUI passes in the same frame do not act on it again.
        _cachedMouseButtonUp = false;
    }


    /// <summary>
    /// Input.mousePosition has y measured up from the bottom, while GUI rectangles measure it down
    /// from the top, hence the Screen.height - y flip.
    /// </summary>
    private void showMainMenuDlg()
    {
        Vector2 currentScreenMousePos = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);

        // Clears the speech bubble on every pass, because the other dialogs set their own text
        // while they are active.
        Speech.timeoutMode = true;
        Speech.setActiveSpeech(null, delegate { });

        // The Continue button is drawn only when a saved game exists.
        if (SaveManager.isSavedGame())
        {
            GUI.DrawTexture(MENU_0, _btnTexture);
            GUI.Label(TEXT_0, AndroidStringsReader.GetString("menu_continue"), mainStyle);
        }

        GUI.DrawTexture(MENU_1, _btnTexture);
        GUI.DrawTexture(MENU_2, _btnTexture);
        GUI.Label(TEXT_1, AndroidStringsReader.GetString("menu_new"), mainStyle);
        GUI.Label(TEXT_2, AndroidStringsReader.GetString("menu_bonuses"), mainStyle);

        // Stays zero unless free-to-play mode reads the balance; the debug top-up below adds to
        // this value.
        int golds = 0;

        if (MainConsts.FREE2PLAY)
        {
            GUI.DrawTexture(MENU_3, _btnTexture);
            GUI.Label(TEXT_3, AndroidStringsReader.GetString("menu_buy_gold"), mainStyle);

            golds = GameState.getInstance().getGold();

            GUI.Label(_goldRect, AndroidStringsReader.GetString("general_have") + golds.ToString() + " " + AndroidStringsReader.GetString("general_gold"), smallStyle);
        }
        else
        {
            // In paid builds the fourth button shows a demo, unlock or unlocked caption instead of
            // the gold shop.
            GUI.DrawTexture(MENU_3, _btnTexture);
            if (MainConsts.DEMO_BLOCK)
            {
                GUI.Label(TEXT_3a, AndroidStringsReader.GetString("menu_demo"), smallStyle);
            }
            else if (MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled())
            {
                GUI.Label(TEXT_3a, AndroidStringsReader.GetString("menu_unlock"), smallStyle);
            }
            else
            {
                GUI.Label(TEXT_3a, AndroidStringsReader.GetString("menu_unlock_done"), smallStyle);
            }
        }

        GUI.Label(VER_RECT, AndroidStringsReader.GetString("general_eula") + " " + MainConsts.VERSION_STR, whiteStyle);
        GUI.Label(ANKIETA_RECT, AndroidStringsReader.GetString("general_anieta"), whiteStyle);

        // The four menu buttons form an else-if chain, so one click triggers at most one of them;
        // the two link labels are checked separately.
        if (_cachedMouseButtonUp)
        {
            // Start a game
            if (MENU_1.Contains(currentScreenMousePos))
            {
                _selectNewGameMode = true;
            }
            // Resume game
            else if (MENU_0.Contains(currentScreenMousePos) && SaveManager.isSavedGame())
            {
                // isLoaded is reset before LoadGame, so GameState does not stay marked as loaded
                // for the new load.
                GameState.getInstance().isLoaded = false;
                GameState.getInstance().LoadGame(null);
            }
            // BONUS
            else if (MENU_2.Contains(currentScreenMousePos))
            {
                LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_BONUSES_S);
            }
            else if (MENU_3.Contains(currentScreenMousePos))
            {
                // What the fourth button does depends on the build: a sponsor message in a demo,
                // the gold dialog in free-to-play, the paywall scene while the paywall is active,
                // and nothing otherwise.
                if (MainConsts.DEMO_BLOCK)
                {
                    Messages.showMessage(AndroidStringsReader.GetString("general_sponsor"), delegate
                    {
                    }, "btn_close");
                }
                else if (MainConsts.FREE2PLAY)
                {
                    if (MainConsts.DEBUG_MODE)
                    {
                        // Adds to the balance read on this pass; with 120 gold the stored value
                        // becomes "620".
                        golds += 500;
                        GameState.getInstance().addSuperVar("gold", golds.ToString());
                    }
                    _goldMode = true;
                    // The first order check runs one second after the gold dialog opens, rather
                    // than after the full interval.
                    orderdelayCount = 1.0f;
                }
                else if (MainConsts.PAYWALL && !GameState.getInstance().getPaywallDisabled())
                {
                    LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_PAYWALL);
                }
            }


            if (ANKIETA_RECT.Contains(currentScreenMousePos))
            {
                openUrl("http://www.interankiety.pl/interankieta/SURVEY_ID");
            }

            if (VER_RECT.Contains(currentScreenMousePos))
            {
                openUrl("http://www.gamestudio.example/index.php");
            }
        }
    }


    /// <summary>
    /// Has two views. With no pending order GUIDs (or when forced), it shows three gold packages;
    /// otherwise it shows a waiting message with a button that forces the package view back. Cancel
    /// is handled first, but the rest of this pass is still drawn.
    /// </summary>
    private void showGoldDlg()
    {
        Vector2 currentScreenMousePos = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);

        if (_cachedMouseButtonUp)
        {
            if (MENU_Cancel.Contains(currentScreenMousePos))
            {
                _goldMode = false;
                _forceOrderMode = false;
            }
        }


        // Holds every pending order GUID, joined by commas.
        string guids = GameState.getInstance().getSuperVar("gold_guid");

        if (guids == null || guids == string.Empty || _forceOrderMode)
        {
            GUI.DrawTexture(DIFF_0, _bigbtnTexture);
            GUI.DrawTexture(DIFF_1, _bigbtnTexture);
            GUI.DrawTexture(DIFF_2, _bigbtnTexture);

            Speech.timeoutMode = false;
            Speech.setActiveSpeech(AndroidStringsReader.GetString("menu_gold_info"), delegate { });

            GUI.Label(DIFF_INFO_0, "<B>" + AndroidStringsReader.GetString("menu_gold50") + "</B>", mainStyle);
            GUI.Label(DIFF_INFO_1, "<B>" + AndroidStringsReader.GetString("menu_gold120") + "</B>", mainStyle);
            GUI.Label(DIFF_INFO_2, "<B>" + AndroidStringsReader.GetString("menu_gold280") + "</B>", mainStyle);

            if (_cachedMouseButtonUp)
            {
                // A new GUID is made on every click pass, but it is kept only if one of the
                // package buttons was hit.
                System.Guid guid = Guid.NewGuid();

                if (DIFF_0.Contains(currentScreenMousePos))
                {
                    // Appends with a comma: "a" becomes "a,b" and "" becomes "b". A null list
                    // fails the comparison with string.Empty and yields ",b"; WaitForRequest
                    // treats that empty entry as matched and drops it.
                    guids += (guids == string.Empty ? string.Empty : ",") + guid.ToString();
                    // The start request is sent before the product page opens, and it carries the
                    // same GUID that the page gets as its referrer value.
                    startTransaction(guid.ToString());

                    openUrl("http://sites.fastspring.com/STORE_ID/product/ferrumssecrets50?referrer=" + guid.ToString());
                    _forceOrderMode = false;
                }

                if (DIFF_1.Contains(currentScreenMousePos))
                {
                    guids += (guids == string.Empty ? string.Empty : ",") + guid.ToString();
                    startTransaction(guid.ToString());

                    openUrl("http://sites.fastspring.com/STORE_ID/product/ferrumssecrets120?referrer=" + guid.ToString());
                    _forceOrderMode = false;
                }
                if (DIFF_2.Contains(currentScreenMousePos))
                {
                    guids += (guids == string.Empty ? string.Empty : ",") + guid.ToString();
                    startTransaction(guid.ToString());

                    openUrl("http://sites.fastspring.com/STORE_ID/product/ferrumssecrets280?referrer=" + guid.ToString());
                    _forceOrderMode = false;
                }

                // Written back on every click pass in this view, even when no package was hit and
                // the list is unchanged.
                GameState.getInstance().addSuperVar("gold_guid", guids);
            }
        }
        else
        {
            // Only the first large button is shown; clicking it sets _forceOrderMode so the
            // packages can be bought again while orders are still pending.
            GUI.DrawTexture(DIFF_0, _bigbtnTexture);

            Speech.timeoutMode = false;
            // Shows only the newest GUID: "a,b" is displayed as "b".
            string dispguid = guids;
            if (dispguid.LastIndexOf(",") != -1)
            {
                dispguid = dispguid.Substring(dispguid.LastIndexOf(",") + 1);
            }

            Speech.setActiveSpeech(AndroidStringsReader.GetString("menu_orderwait") + dispguid, delegate { });

            GUI.Label(DIFF_INFO_0, AndroidStringsReader.GetString("menu_orderwait2"), mainStyle);

            if (_cachedMouseButtonUp)
            {
                if (DIFF_0.Contains(currentScreenMousePos))
                {
                    _forceOrderMode = true;
                }
            }
        }

        // Draw Cancel
        GUI.DrawTexture(MENU_Cancel, _btnTexture);
        GUI.Label(TEXT_Cancel, AndroidStringsReader.GetString("menu_cancel"), mainStyle);
    }

    /// <summary>
    /// Opens the URL in a new browser window through the hosting page's JavaScript. Backslashes are
    /// escaped first, so the backslashes added before single quotes are not doubled; it's becomes
    /// it\'s inside the single-quoted literal.
    /// </summary>
    private void openUrl(string url)
    {
        string safeUrl = url.Replace("\\", "\\\\").Replace("'", "\\'");
        UnityEngine.Application.ExternalEval("window.open('" + safeUrl + "','_blank')");
    }

    /// <summary>
    /// The request runs in a coroutine and nothing waits for its result.
    /// </summary>
    private void startTransaction(string sguid)
    {
        string url = "http://www.gamestudio.example/zzs_fs_start.php?g=" + sguid;
        StartCoroutine(WaitForStart(url));
    }

    /// <summary>
    /// Yields until the request completes; the response and any error are ignored.
    /// </summary>
    IEnumerator WaitForStart(string url)
    {
        WWW www = new WWW(url);
        yield return www;
    }

    /// <summary>
    /// Sends every pending GUID in one request, as the comma-joined list; an empty or missing list
    /// sends nothing.
    /// </summary>
    private void checkOrdersStatus()
    {
        string guids = GameState.getInstance().getSuperVar("gold_guid");

        if (guids != null && guids != string.Empty)
        {
            string url = "http://www.gamestudio.example/zzs_fs_status.php?g=" + guids;
            StartCoroutine(WaitForRequest(url));
        }
    }

    /// <summary>
    /// When the request fails, nothing changes and the same GUIDs are sent again on the next
    /// interval.
    /// </summary>
    IEnumerator WaitForRequest(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error == null)
        {
            // Reads the list again after the response arrives, so GUIDs added while the request
            // was in flight are kept unless the reply matches them.
            string current_guid = GameState.getInstance().getSuperVar("gold_guid");
            int gld = GameState.getInstance().getGold();
            int new_gld = 0;

            string[] guids = current_guid.Split(new char[] { ',' });
            string outputguids = string.Empty;

            // Each reply line is matched to a GUID by prefix; the amount and paywall markers can
            // appear anywhere in the line.
            string[] responseLines = www.text.Split(new char[] { '\n' });

            foreach (string guid in guids)
            {
                bool guidFound = false;

                // Empty entries (from a leading comma or an empty list) count as found, so they
                // are removed from the saved list.
                if (guid == string.Empty)
                {
                    guidFound = true;
                }
                else
                {
                    foreach (string line in responseLines)
                    {
                        // Every matching line adds gold separately, so two lines for one GUID,
                        // such as "g:50" and "g:120", credit 170.
                        if (line.StartsWith(guid))
                        {
                            if (line.Contains(":50"))
                            {
                                new_gld += 50;
                            }
                            if (line.Contains(":120"))
                            {
                                new_gld += 120;
                            }
                            if (line.Contains(":280"))
                            {
                                new_gld += 280;
                            }
                            // A paywall marker writes the paywall super var to "1" and shows a
                            // confirmation, without crediting gold.
                            if (line.Contains(":PW"))
                            {
                                GameState.getInstance().addSuperVar("paywall", "1");
                                Messages.showMessage(AndroidStringsReader.GetString("menu_paywallorderOK"), delegate
                                {
                                }, "btn_close");
                            }

                            guidFound = true;
                        }
                    }
                }

                // GUIDs with no matching line stay pending for the next check.
                if (!guidFound)
                {
                    outputguids += (outputguids == string.Empty ? string.Empty : ",") + guid;
                }
            }

            // For example, a balance of 30 with two settled orders of 50 and 120 is saved as 200.
            gld += new_gld;
            GameState.getInstance().addSuperVar("gold", gld.ToString());
            // When every GUID matched, the list becomes empty and showGoldDlg returns to the
            // package view.
            GameState.getInstance().addSuperVar("gold_guid", outputguids);

            // The dialog closes only when gold was credited; a paywall-only match leaves it open.
            if (new_gld > 0)
            {
                Messages.showMessage(AndroidStringsReader.GetString("menu_transactionok") + new_gld, delegate
                {
                }, "btn_close");
                _goldMode = false;
            }
        }
    }
    
    /// <summary>
    /// Medium is always playable. In free-to-play builds, easy and hard stay locked until their
    /// super var is non-null, and the caption then shows a price, with one of two wordings
    /// depending on canBuy.
    /// </summary>
    private void showNewGameLevelDiffDlg()
    {
        Vector2 currentScreenMousePos = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);

        GUI.DrawTexture(DIFF_0, _bigbtnTexture);
        GUI.DrawTexture(DIFF_1, _bigbtnTexture);
        GUI.DrawTexture(DIFF_2, _bigbtnTexture);

        GUI.DrawTexture(MENU_Cancel, _btnTexture);
        GUI.Label(TEXT_Cancel, AndroidStringsReader.GetString("menu_cancel"), mainStyle);

        Speech.timeoutMode = false;
        Speech.setActiveSpeech(AndroidStringsReader.GetString("menu_difficulties"), delegate { });

        // Paid builds skip the unlock check completely.
        if (!MainConsts.FREE2PLAY || GameState.getInstance().getSuperVar("diff_easy") != null)
        {
            GUI.Label(DIFF_TEXT_0, "<B>" + AndroidStringsReader.GetString("general_diff_easy") + "</B>", mainStyle);
        }
        else
        {
            int price = PaymentManager.getInstance().getPrice("diff_easy");
            if (PaymentManager.getInstance().canBuy(GameState.getInstance(), "diff_easy"))
            {
                GUI.Label(DIFF_TEXT_0, "<B>" + AndroidStringsReader.GetString("general_diff_easy") + AndroidStringsReader.GetString("general_diff_unlock") + price.ToString() + AndroidStringsReader.GetString("general_gold") + "</B>", mainStyle);
            }
            else
            {
                GUI.Label(DIFF_TEXT_0, "<B>" + AndroidStringsReader.GetString("general_diff_easy") + AndroidStringsReader.GetString("general_diff_unlock2") + price.ToString() + AndroidStringsReader.GetString("general_gold") + "</B>", mainStyle);
            }
        }

        GUI.Label(DIFF_TEXT_1, "<B>" + AndroidStringsReader.GetString("general_diff_medium") + "</B>", mainStyle);

        if (!MainConsts.FREE2PLAY || GameState.getInstance().getSuperVar("diff_hard") != null)
        {
            GUI.Label(DIFF_TEXT_2, "<B>" + AndroidStringsReader.GetString("general_diff_hard") + "</B>", mainStyle);
        }
        else
        {
            int price = PaymentManager.getInstance().getPrice("diff_hard");
            if (PaymentManager.getInstance().canBuy(GameState.getInstance(), "diff_hard"))
            {
                GUI.Label(DIFF_TEXT_2, "<B>" + AndroidStringsReader.GetString("general_diff_hard") + AndroidStringsReader.GetString("general_diff_unlock") + price.ToString() + AndroidStringsReader.GetString("general_gold") + "</B>", mainStyle);
            }
            else
            {
                GUI.Label(DIFF_TEXT_2, "<B>" + AndroidStringsReader.GetString("general_diff_hard") + AndroidStringsReader.GetString("general_diff_unlock2") + price.ToString() + AndroidStringsReader.GetString("general_gold") + "</B>", mainStyle);
            }
        }

        if (MainConsts.FREE2PLAY)
        {
            GUI.Label(DIFF_INFO_0, AndroidStringsReader.GetString("general_diff_easy_info"), smallStyle);
            GUI.Label(DIFF_INFO_1, AndroidStringsReader.GetString("general_diff_medium_info"), smallStyle);
            GUI.Label(DIFF_INFO_2, AndroidStringsReader.GetString("general_diff_hard_info"), smallStyle);
        }
        else
        {
            GUI.Label(DIFF_INFO_0, AndroidStringsReader.GetString("general_diff_easy_info_premium"), smallStyle);
            GUI.Label(DIFF_INFO_1, AndroidStringsReader.GetString("general_diff_medium_info_premium"), smallStyle);
            GUI.Label(DIFF_INFO_2, AndroidStringsReader.GetString("general_diff_hard_info_premium"), smallStyle);
        }

        // Each button is tested independently, not as an else-if chain.
        if (_cachedMouseButtonUp)
        {
            if (DIFF_0.Contains(currentScreenMousePos))
            {
                if (!MainConsts.FREE2PLAY || GameState.getInstance().getSuperVar("diff_easy") != null)
                {
                    PlayNewGame(0);
                }
                else
                {
                    if (PaymentManager.getInstance().canBuy(GameState.getInstance(), "diff_easy"))
                    {
                        // After a successful purchase the dialog stays open; on the next pass the
                        // super var is set, so the caption is plain and a click starts the game.
                        BuyDiffLevel("diff_easy");
                    }
                    else
                    {
                        // A click on a level the player cannot afford closes the dialog and
                        // returns to the main menu.
                        _selectNewGameMode = false;
                    }
                }
            }
            if (DIFF_1.Contains(currentScreenMousePos))
            {
                PlayNewGame(1);
            }
            if (MENU_Cancel.Contains(currentScreenMousePos))
            {
                _selectNewGameMode = false;
            }
            if (DIFF_2.Contains(currentScreenMousePos))
            {
                if (!MainConsts.FREE2PLAY || GameState.getInstance().getSuperVar("diff_hard") != null)
                {
                    PlayNewGame(2);
                }
                else
                {
                    if (PaymentManager.getInstance().canBuy(GameState.getInstance(), "diff_hard"))
                    {
                        BuyDiffLevel("diff_hard");
                    }
                    else
                    {
                        _selectNewGameMode = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The new game state is created before the first scene load is requested.
    /// </summary>
    private void PlayNewGame(int diffLevel)
    {
        GameState.getInstance().startNewGame(diffLevel);
        LoadingManager.getInstance().tryToLoadScene(MainConsts.SCENE_GRANDPA_HOUSE_S);
    }

    /// <summary>
    /// The level is marked unlocked under its own key only when buyItem reports success.
    /// </summary>
    private void BuyDiffLevel(string difflevelName)
    {
        bool purchased = PaymentManager.getInstance().buyItem(GameState.getInstance(), difflevelName);
        if (purchased)
        {
            GameState.getInstance().addSuperVar(difflevelName, "1");
        }
    }
}
