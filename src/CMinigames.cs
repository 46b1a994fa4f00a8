/*
 * Holds three puzzle mini-games built on miniGameManager, plus the helper types they use. Each
 * game takes input through eventFired or by polling the mouse itself. While _active is set, it
 * checks its win rule in updateGame and calls endGame with the result. The keypad compares typed
 * characters with a target string and lights diodes. The photo puzzle shuffles twelve tiles of a
 * texture and lets the player swap neighbouring tiles, and the gear puzzle cycles materials until
 * every gear matches. HOPItem flies a touched object toward the main camera and then deactivates
 * it.
 */
using UnityEngine;
using System;

//=====================================================
/// <summary>
/// Digital Keyboard Mini-game
/// </summary>
//=====================================================

public class DigitalKeyboardMiniGame : miniGameManager
{
    public GameObject[] diods;
    public string theCode;

    /// <summary>
    /// Characters typed so far; restartGame sets it back to an empty string.
    /// </summary>
    private string _currentCode;

    /// <summary>
    /// Number of diodes already lit green, which is also the index of the next diode to light.
    /// </summary>
    private int correctPositions;

    public GameObject[] Buttons;

    protected override void internalAwake()
    {
        _wasinitialized = false;
    }

    public override void startGame(GameManager newgm)
    {
        base.startGame(newgm);
        // Every start resets the typed code and the diodes, after the base class setup has run.
        this.restartGame();
    }

    protected override void updateGame()
    {
        if (_active)
        {
            if (theCode == _currentCode)
            {
                this.endGame(true);
            }

            // StartsWith is true for an empty string, so a freshly reset code never fails here;
            // the first character that breaks the prefix ends the game as lost on the next update.
            if (!theCode.StartsWith(_currentCode))
            {
                this.endGame(false);
            }
        }
    }

    public override void eventFired(GameObject eventObject)
    {
        base.eventFired(eventObject);
        bool update = false;

        for (int i = 0; i < Buttons.Length; i++)
        {
            if (eventObject == Buttons[i])
            {
                // The character added to the code is the text of the button's first child
                // TextMesh.
                GameObject btmesh = Buttons[i].transform.GetChild(0).gameObject;
                _currentCode += btmesh.GetComponent<TextMesh>().text;
                Buttons[i].animation.Play();
                update = true;

                GameObject.Find("Main Camera").GetComponent<InputController>().resetUselessClicks();
            }
        }

        if (update)
        {
            // Example: with theCode "1234", pressing "1" then "2" lights diodes 0 and 1; pressing
            // "9" next gives "129", which is not a prefix, so no diode lights and updateGame ends
            // the game as lost. The length check keeps correctPositions inside the diode array
            // when theCode is longer than the number of diodes.
            if (theCode.StartsWith(_currentCode))
            {
                if (correctPositions < diods.Length)
                {
                    diods[correctPositions].transform.FindChild("greenDiode").gameObject.SetActive(true);
                    diods[correctPositions].transform.FindChild("redDiode").gameObject.SetActive(false);
                    correctPositions++;
                }
            }
        }
    }

    protected override void restartGame()
    {
        base.restartGame();
        _currentCode = string.Empty;
        correctPositions = 0;

        // Every diode goes back to red, which matches correctPositions being zero.
        for (int i = 0; i < diods.Length; i++)
        {
            diods[i].GetComponent<ItemInfo>().setActive(true);
            diods[i].transform.FindChild("greenDiode").gameObject.SetActive(false);
            diods[i].transform.FindChild("redDiode").gameObject.SetActive(true);
        }
    }
}



//========================================================
/// <summary>
/// Foto switch mini-game
/// </summary>
//=========================================================

public class FotoSlice
{
    /// <summary>
    /// The original values are the tile's home column and row in the photo, and the current values
    /// are where it sits on screen now; the puzzle is solved when they are equal for every tile.
    /// </summary>
    public int originalX;
    public int originalY;
    public int currentX;
    public int currentY;
    public Rect originalRect;
    public Rect screenRect;

    private float w;
    private float h;

    /// <summary>
    /// aW and aH are the size of the whole photo on screen, not the size of one tile.
    /// </summary>
    public FotoSlice(int aX, int aY, float aW, float aH)
    {
        originalX = aX;
        originalY = aY;
        currentX = aX;
        currentY = aY;
        w = aW;
        h = aH;
        initRects();
    }

    /// <summary>
    /// originalRect uses texture coordinates, which start at the bottom, so the row is flipped:
    /// originalY 0 gives y = 0.667, the top third. screenRect centres the photo and steps w/4+1
    /// pixels per column, which leaves a 1-pixel gap; for example, w=400 on an 800-wide screen puts
    /// column 2 at x = 200 + 2*101 = 402.
    /// </summary>
    private void initRects()
    {
        //original rect - on Fotograph
        originalRect = new Rect(originalX / 4f, (2 - originalY) / 3f, 0.25f, 0.33f);

        //screen rect - on Screen
        screenRect = new Rect((Screen.width - w) / 2 + (currentX * (w / 4 + 1)), (Screen.height - h) / 2 + (currentY * (h / 3 + 1)), w / 4, h / 3);
    }

    /// <summary>
    /// Both rects are rebuilt, so the new position is drawn on the next OnGUI.
    /// </summary>
    public void setXY(int nX, int nY)
    {
        currentX = nX;
        currentY = nY;
        this.initRects();
    }
}

public class FotoSwitchGameManager : miniGameManager
{
    public Texture2D theFoto;
    private FotoSlice[] _slices;
    /// <summary>
    /// Size of the drawn photo in pixels, computed in firstInitialize.
    /// </summary>
    private float rW;
    private float rH;

    /// <summary>
    /// Toggled every 0.5 s; while it is true, the selected tile is not drawn.
    /// </summary>
    private bool _blinkState;
    private float delayCount;

    /// <summary>
    /// Index in _slices of the first clicked tile, or -1 when no tile is selected.
    /// </summary>
    private int selectedSlice;

    private bool _cachedMouseButtonDown;
    private Vector3 _cachedMousePosition;
    private Vector2 _cachedMPCorrect;

    protected override void internalAwake()
    {
        _wasinitialized = false;
        _blinkState = false;
        delayCount = 0f;
    }

    protected override void updateGame()
    {
        if (_active)
        {
            _cachedMouseButtonDown = Input.GetMouseButtonDown(0);
            _cachedMousePosition = Input.mousePosition;
            // Input.mousePosition counts y from the bottom, but GUI rects count from the top, so y
            // is flipped before the hit test.
            _cachedMPCorrect = new Vector2(_cachedMousePosition.x, Screen.height - _cachedMousePosition.y);

            if (_cachedMouseButtonDown)
            {
                this.click();
            }
            delayCount -= Time.deltaTime;

            if (delayCount < 0f)
            {
                _blinkState = !_blinkState;
                delayCount = 0.5f;
            }

            bool solved = true;

            // The loop stops at the first tile that is out of place; all 12 tiles must be in their
            // home position to win.
            for (int i = 0; i < _slices.Length && solved; i++)
            {
                if ((_slices[i].currentX != _slices[i].originalX) ||
                    (_slices[i].currentY != _slices[i].originalY))
                {
                    solved = false;
                }
            }

            if (solved)
            {
                this.endGame(true);
            }
        }
    }

    protected override void firstInitialize()
    {
        _slices = new FotoSlice[12];
        int index = 0;

        //calculate image size

        float ratio = (float)theFoto.width / theFoto.height;

        // The photo fits 90% of the shorter screen side and keeps its aspect ratio. Example: an
        // 800x600 photo on a 1024x768 screen gives rH = 691 and rW = (int)(691*1.333) = 921.
        if (Screen.width < Screen.height)
        {
            rW = (int)(Screen.width * 0.9);
            rH = (int)(rW / ratio);
        }
        else
        {
            rH = (int)(Screen.height * 0.9);
            rW = (int)(rH * ratio);
        }

        // If the other side still exceeds the screen, both sides are scaled so that this side
        // becomes 90% of the screen.
        if (rW > Screen.width)
        {
            rH = (rH * ((Screen.width * 0.9f) / rW));
            rW = Screen.width * 0.9f;
        }

        if (rH > Screen.height)
        {
            rW = (rW * ((Screen.height * 0.9f) / rH));
            rH = Screen.height * 0.9f;
        }


        // Columns form the outer loop, so a slice's index is ix*3+iy.
        for (int ix = 0; ix < 4; ix++)
        {
            for (int iy = 0; iy < 3; iy++)
            {
                _slices[index++] = new FotoSlice(ix, iy, rW, rH);
            }
        }

        index = 0;
        // The board is shuffled with 30 random swaps of current positions; a pair where i1 equals
        // i2 changes nothing.
        for (; index < 30; index++)
        {
            int i1 = UnityEngine.Random.Range(0, _slices.Length);
            int i2 = UnityEngine.Random.Range(0, _slices.Length);

            this.switchSlices(i1, i2);
        }

        selectedSlice = -1;
        base.firstInitialize();
    }

    /// <summary>
    /// Only the grid positions are exchanged; each slice keeps its array index and originalRect, so
    /// it still shows the same piece of the photo.
    /// </summary>
    private void switchSlices(int i1, int i2)
    {
        int tmpX = _slices[i1].currentX;
        int tmpY = _slices[i1].currentY;

        _slices[i1].setXY(_slices[i2].currentX, _slices[i2].currentY);
        _slices[i2].setXY(tmpX, tmpY);
    }

    private void click()
    {
        bool processed = false;

        for (int i = 0; i < _slices.Length && !processed; i++)
        {
            if (_slices[i].screenRect.Contains(_cachedMPCorrect))
            {
                processed = true;

                if (selectedSlice == -1)
                {
                    selectedSlice = i;
                }
                else
                {
                    // A swap is allowed within one column and one row, so diagonal neighbours
                    // qualify; clicking the selected tile again swaps it with itself. Any second
                    // click on a tile clears the selection, whether or not a swap happens.
                    if ((Mathf.Abs(_slices[i].currentX - _slices[selectedSlice].currentX) <= 1)
                        && (Mathf.Abs(_slices[i].currentY - _slices[selectedSlice].currentY) <= 1)
                        )
                    {
                        this.switchSlices(i, selectedSlice);
                    }
                    selectedSlice = -1;
                }
            }

        }

        // Only clicks that land on a tile reset InputController's useless-click count.
        if (processed)
        {
            GameObject.Find("Main Camera").GetComponent<InputController>().resetUselessClicks();
        }
    }

    private void OnGUI()
    {
        GUI.depth = 4;

        // Drawing waits until firstInitialize has run and stops while the GUI manager shows
        // instructions.
        if (_wasinitialized && _active && !transform.root.GetComponent<GameManager>().getGUIManager().isInstruction())
        {
            for (int i = 0; i < _slices.Length; i++)
            {
                // Leaving the selected tile out during alternate half-second phases makes it
                // blink.
                if (i != selectedSlice || !_blinkState)
                {
                    GUI.DrawTextureWithTexCoords(_slices[i].screenRect, theFoto, _slices[i].originalRect);
                }
            }
        }
    }
}



//==========================================================
/// <summary>
/// Gears mini-game
/// </summary>
//==========================================================
public class GearsColorsManager : miniGameManager
{
    public GameObject[] gears;
    public Material[] materials;

    protected override void internalAwake()
    {
        _wasinitialized = false;
    }
    protected override void updateGame()
    {
        if (_active)
        {
            bool solved = true;

            // Only the first three characters of each material name are compared with gear 0's, so
            // the " (Instance)" suffix that Unity adds to materials returned by renderer.material
            // does not matter.
            for (int i = 1; i < gears.Length; i++)
            {
                if (gears[0].renderer.material.name.Substring(0, 3) != gears[i].renderer.material.name.Substring(0, 3))
                {
                    solved = false;
                }
            }

            if (solved)
            {
                this.endGame(true);
            }
        }
    }

    private void changeMaterialGear(int change, GameObject go)
    {
        int index = 0;

        // If several materials match, the last one wins; if none matches, index stays 0.
        for (int i = 0; i < materials.Length; i++)
        {
            if (go.renderer.material.name.Substring(0, 3) == materials[i].name.Substring(0, 3))
            {
                index = i;
            }
        }

        // C# % keeps the sign of the left operand, so stepping back from index 0 with 4 materials
        // gives -1, which is corrected to 3.
        int newIndex = (index + change) % materials.Length;

        if (newIndex < 0)
        {
            newIndex += materials.Length;
        }

        go.renderer.material = materials[newIndex];
    }

    public override void eventFired(GameObject eventObject)
    {
        base.eventFired(eventObject);

        // The clicked gear moves one material forward, and the next gear in the array moves one
        // back, wrapping from the last gear to the first. For example, with 3 gears, clicking gear
        // 2 steps gear 2 forward and gear 0 back.
        this.changeMaterialGear(1, eventObject);

        int inext = 0;

        for (int i = 0; i < gears.Length; i++)
        {

            if (eventObject == gears[i])
            {
                inext = (i + 1) % gears.Length;
            }
        }

        this.changeMaterialGear(-1, gears[inext]);
    }
}

//========================================================
/// <summary>
/// Hidden Object Mini-game
/// </summary>
//========================================================
public class HOPItem : MonoBehaviour
{
    public string strIDName;
    public Sprite hopSprite;

    /// <summary>
    /// True while the item is flying toward the camera.
    /// </summary>
    private bool _getAnimation;

    private Camera _camera;

    public GameObject coverObj;

    public int index;

    private void Start()
    {
        _getAnimation = false;
        _camera = null;
    }


    private void Update()
    {

        if (_getAnimation && _camera != null)
        {
            // Lerp with deltaTime*3 closes a fixed share of the remaining distance each frame,
            // about 5% at 60 fps, so the flight slows as the item gets closer.
            transform.position = Vector3.Lerp(transform.position, _camera.transform.position, Time.deltaTime * 3f);
            // The flight ends within twice the camera's near clip distance, before the object
            // would be clipped, and the item is then deactivated through ItemInfo.
            if (Vector3.Distance(transform.position, _camera.transform.position) < 2f * _camera.nearClipPlane)
            {
                _getAnimation = false;
                GetComponent<ItemInfo>().setActive(false);
            }

        }
    }

    public void onTouch()
    {
        _getAnimation = true;
        _camera = GameObject.Find("Main Camera").camera;
    }

    /// <summary>
    /// Lets callers check whether the flight is still running.
    /// </summary>
    public bool getAnimationState()
    {
        return _getAnimation;
    }
}
