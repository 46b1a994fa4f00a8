using UnityEngine;

/**
 * This class describes a single element of the memory table, handling its appearance
 * and graphic properties.
 */
public class CardSlice {
    public Rect originalRect;
    public Rect screenRect;
    public bool showFront;
    public Texture2D[] sideGraphic; // Front and backside of card covers.

    public int originalX;
    public int originalY;

    public int currentX;
    public int currentY;

    private float w;
    private float h;
    // Initialise a single slice.
    public CardSlice (int aX, int aY, float aW, float aH, Texture2D front, Texture2D back) {        
		originalX = aX;
        originalY = aY;
        currentX = aX;
        currentY = aY;
        
        w = aW;
        h = aH;
        
        showFront = false;
        sideGraphic = new Texture2D[2];
        sideGraphic[0] = front;
        sideGraphic[1] = back;
        
        initRects();
    }

    /* Initialises the original rect for the slice and the on-screen position and graphic
     * status of the element.
     */
    private void initRects () {
        originalRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        // Cards sit on a centered 4x3 grid. Each cell is w/4 by h/3, with a 4-pixel gap between
        // cells.
        screenRect = new Rect((Screen.width - w) / 2+currentX*(w/4+4), (Screen.height - h) / 2+currentY*(h/3+4), w/4, h/3);
    }

    // Sets current X and Y position for this particular card.
    public void setXY (int nX, int nY) {
        currentX = nX;
        currentY = nY;
        
        initRects();
    }
}

/**
 * This class identifies the memory game per se.
 */
public class MemoryGameManager : miniGameManager {
	private CardSlice[] _slices;
	private float rW, rH;
	private bool _blinkState;
	private float delayCount;
	private Texture2D back;
	private int selectedSlice;
	
	public Texture2D[] cardGraphic;
	
	//the variables below are reused to avoid redundant heap allocations
	//and so they don't need to be initialized at every frame that is rendered
	private bool _cachedMouseButtonDown;
	private Vector3 _cachedMousePosition;
	private Vector2 _cachedMPCorrect;

    // Initializes variables the first time the minigame is played.
    protected override void internalAwake () {
        _wasinitialized = false;
        _blinkState = false;
        delayCount = 0f;
    }

    // Monitors the status of the game (i.e. constant update of the game engine.
    protected override void updateGame () {
		if(!_active) 
			return;
		
        _cachedMouseButtonDown = Input.GetMouseButtonDown(0);
		_cachedMousePosition = Input.mousePosition;
		// Input.mousePosition has y up, while GUI rects have y down.
		_cachedMPCorrect = new Vector2(_cachedMousePosition.x, Screen.height-_cachedMousePosition.y); //being upside down, it has to be corrected
		
		if(_cachedMouseButtonDown) {
            click();
		}
       
		delayCount -= Time.deltaTime;
		if(delayCount < 0.0f) {
			// Toggles every 0.5 s. OnGUI hides the selected card on alternate phases, which makes
			// it blink.
			_blinkState = !_blinkState;
			delayCount = 0.5f;
		}

		// Checks that all cards are faced frontside to the player.
		bool allFinished = true;
		// The game is won once all 12 cards are face up.
		for(int i=0; i<_slices.Length && allFinished; i++) {
			if(!_slices[i].showFront)
				allFinished = false;
		}
		
		if(allFinished) {
			endGame(true);
		}
    }

    /**
	 * Gets initial _slices sizes and positions and randomizes their local order.
	 */
	protected override void firstInitialize() {
		//12 slices
		_slices = new CardSlice[12]  ;
		back = transform.root.GetComponent<GUIManager>().rsHolder.FindTexture("cardBack");
		float r= 1.0f*back.width/back.height;
		
		if(Screen.width < Screen.height) {
			// The card area is 90% of the shorter screen side, keeping the aspect ratio of the
			// card back texture.
			rW = (int)((Screen.width)*0.9);
			rH = (int)(rW/r);
		}else {
			rH = (int)((Screen.height)*0.9);
			rW = (int)(rH*r);
		}

        // Card inizialization; front graphic is picked randomly.
        // 12 cards are initialized: every iteration creates a pair of cards.
        for (int i = 1; i < 12; i += 2) {
            Texture2D t = null;
            int n;

            // Technically this snippet of code could cause an infinite loop, if the random picks the
            // same graphic over and over, but since we have way more graphics than mememory cards
            // to pick from, it should be statistically physically impossible.
            bool b = true;
            do {
                b = true;
                n = Random.Range (0, cardGraphic.Length);
                t = cardGraphic [n];

                // Compares against earlier pairs only, so every pair gets a distinct graphic.
                // cardGraphic needs at least 6 entries or this loop never exits.
                for (int l = 0; l + 1 < i; l++) {
                    if (_slices [l].sideGraphic [0] == t) {
                        b = false;
                        break;
                    }
                }

                if (b != false)
                    break;
            } while (true);

            _slices [i] = new CardSlice (i % 4, i / 4, rW, rH, t, back);
            _slices [i - 1] = new CardSlice ((i - 1) % 4, (i - 1) / 4, rW, rH, t, back);
        }

        // Cards are randomly shuffled into their respective positions onscreen
        // through 30 random switches in order.
        for(int i=0; i<30; i++) {
				int i1 = Random.Range(0, _slices.Length);
				int i2 = Random.Range(0, _slices.Length);
				
				// Swaps only the grid positions. Array slots, and therefore the pairing, are
				// unchanged.
				switchSlices(i1, i2);
		}
		
		selectedSlice = -1;
			
		base.firstInitialize();
	}
	
	private void switchSlices(int i1, int i2) {
		int oX = _slices[i1].currentX;
		int oY = _slices[i1].currentY;
		
		_slices[i1].setXY(_slices[i2].currentX, _slices[i2].currentY);
		_slices[i2].setXY(oX, oY);
	}

	// Click handler: verifies that player card pick is correct, then flips it.
	private void click () {
		bool b = false;
		for(int i=0;i<_slices.Length && !b;i++) {
			if(_slices[i].screenRect.Contains(_cachedMPCorrect)) {
				b = true;
				// The first pick flips a face-down card and remembers it.
				if(selectedSlice == -1) {
					if(!_slices[i].showFront) {
						selectedSlice = i;
						_slices[i].showFront = true;
					}
				}else {
					// On the second pick, a matching different card stays face up. Otherwise the
					// first card turns back down. In both cases the selection is cleared.
					if(i!=selectedSlice && _slices[i].sideGraphic[0] == _slices[selectedSlice].sideGraphic[0]) {
						_slices[i].showFront = true;
					}else {
						_slices[selectedSlice].showFront=false;
					}
						selectedSlice = -1;
				}
			}
		}
	}

        // Graphic handler for cards; visibility and flip management mostly done in click().
	private void OnGUI() {
		if(_wasinitialized && _active && !transform.root.GetComponent<GameManager>().getGUIManager().isInstruction()) {
			for(int i=0;i<_slices.Length;i++) {
				// The selected card is skipped during one blink phase.
				if(i!=selectedSlice || !_blinkState)
					GUI.DrawTextureWithTexCoords(_slices[i].screenRect, _slices[i].sideGraphic[_slices[i].showFront?0:1], _slices[i].originalRect);
			}
		}
	}

}
