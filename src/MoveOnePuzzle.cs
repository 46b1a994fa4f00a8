using UnityEngine;

/**
 * This class describes the single square possible picture that compose this minigame's image. 
 */
public class FotoSliceMO {
	public Rect originalRect;
	public Rect screenRect;
	public bool theEmpty;
	public int originalX;
	public int originalY;
	public int currentX;
	public int currentY;

	private float w;
	private float h;
	private float slicesNX;
	private float slicesNY;
    public FotoSliceMO (int aX, int aY, float aW, float aH, float aslicesNX, float aslicesNY, bool e)
    {
        theEmpty = e;
        originalX = aX;
        originalY = aY;
        
        currentX = aX;
        currentY = aY;
        
        w = aW;
        h = aH;
        
        slicesNX = aslicesNX;
        slicesNY = aslicesNY;
        
        initRects();
    }
    
    private void initRects () {
        // Texture v runs bottom-up, so row y maps to (rows-1-y)/rows. For example, with 3 rows,
        // row 0 maps to v = 2/3.
        originalRect = new Rect(originalX/slicesNX,(slicesNY-1-originalY)/slicesNY,1/slicesNX,1/slicesNY);
		// Each screen cell is one grid fraction of the image, with a 4-pixel gap, centered on
		// screen.
		screenRect = new Rect((Screen.width - w) / 2 + currentX * (w / slicesNX + 4), (Screen.height - h) / 2 + currentY * (h / slicesNY + 4), w / slicesNX, h / slicesNY);
    }
    
    // Sets X and Y positions for this particular card.
    public void setXY (int nX,int nY) {
        currentX = nX;
        currentY = nY;
        
        initRects();
    }
}

public class MoveOnePuzzle : miniGameManager
{
    // Disables the shuffle.
    private static bool CHEATMODE = false;
		
	public Texture2D theFoto;
	public int slicesNumberX;
	public int slicesNumberY;
	
	private FotoSliceMO[] _slices;
	private float rW,rH;
	private int emptySlice;
	
	//the variables below are reused to avoid redundant heap allocations
	//and so they don't need to be initialized at every frame that is rendered
	private bool _cachedMouseButtonDown;
	private Vector3 _cachedMousePosition;
	private Vector2 _cachedMPCorrect;
        
    // Initializes variables the first time the minigame is played.
    protected override void internalAwake () {
		_wasinitialized = false;
	}

    // Monitors the status of the game (i.e. constant update of the game engine) 
    // and checks if the player has solved the puzzle.
    protected override void updateGame () {
		if(!_active) 
			return;
		
        _cachedMouseButtonDown = Input.GetMouseButtonDown(0);
		_cachedMousePosition = Input.mousePosition;
		_cachedMPCorrect = new Vector2(_cachedMousePosition.x, Screen.height-_cachedMousePosition.y); //being upside down, it has to be corrected
		
		if(_cachedMouseButtonDown) {
            click();
		}
       
		// Checks if all the squares in the image are in the right place (so the size of the puzzle won't matter)
		bool allFinished = true;
		for(int i=0;i<_slices.Length && allFinished;i++) {
			// Solved only when every slice is back at its original grid position.
			if(_slices[i].currentX != _slices[i].originalX || _slices[i].currentY!= _slices[i].originalY) {
				allFinished = false;
			}
		}
		// If everything is in the right place, the minigame ends successfully.
		if(allFinished) {
			endGame(true);
		}
    }

    /**
	 * Initializes single image squares and randomlyl orders them onscreen.
	 */
	protected override void firstInitialize() {

        // The puzzle must be at least 2x2, and a 2x2 one is widened to 3x2.
        if (slicesNumberX < 2) {
			slicesNumberX = 2;
		}
		if(slicesNumberY < 2) {
			slicesNumberY = 2;
		}
		// The 2x2 case is excluded, so the smallest puzzle is 3x2.
		if(slicesNumberX == 2 && slicesNumberY == 2) {
			slicesNumberX = 3; //not allowed because it would be boring
		}
		
		_slices = new FotoSliceMO[slicesNumberX*slicesNumberY];	

		int count = 0;
		float r = 1.0f * theFoto.width / theFoto.height;
		if(Screen.width < Screen.height) {
			rW = (int)((Screen.width)*0.9);
			rH = (int)(rW/r);
		}else{
			rH= (int)((Screen.height)*0.9);
			rW= (int)(rH*r);
		}
	
		// Shrinks the image to 90% of the screen while keeping its proportions.
		if(rW>Screen.width) {//enlarged width, to proportionally reduce height 
			rH=rH*(Screen.width*0.9f/rW);
			rW =Screen.width*0.9f;
		}
	
		if(rH>Screen.height) {//enlarged height, to proportionally reduce width 
			rW=rW*(Screen.height*0.9f/rH);
			rH =Screen.height*0.9f;
		}
	
		for(int x =0; x<slicesNumberX; x++) {
			for(int y=0; y<slicesNumberY; y++) {
				// The last square is the empty one.
				if(x==slicesNumberX-1 && y==slicesNumberY -1) {
						FotoSliceMO ns = new FotoSliceMO(x,y,rW,rH,slicesNumberX,slicesNumberY,true);
						emptySlice = count;
						_slices[count++]= ns;
				}else {
					_slices[count++]=new FotoSliceMO(x,y,rW,rH,slicesNumberX,slicesNumberY,false);
				}
			}
		}
		
		// Reshuffles until enough pieces are out of place.
		while(!Shuffle()) {;}
		
		base.firstInitialize();
	}
	
	/**
	 * Shuffles the image by random neighbour-exchanges with the empty square.
	 */
	private bool Shuffle() {
		// The number of attempts is the cell count squared, halved. For example, 3x3 gives 81/2 =
		// 40 random picks.
		int N = slicesNumberX*slicesNumberY;
		N = N*N/2;
		for(int i =0; i<N && !CHEATMODE; i++) {
			int index = Random.Range(0, slicesNumberX*slicesNumberY);
			FotoSliceMO emptySquare = _slices[emptySlice];
			if(!_slices[index].theEmpty && 
				(emptySquare.currentX == _slices[index].currentX && Mathf.Abs(emptySquare.currentY-_slices[index].currentY) == 1) ||
				(emptySquare.currentY == _slices[index].currentY && Mathf.Abs(emptySquare.currentX-_slices[index].currentX) == 1))
			{
				// Moves are only swaps with the empty slot, so the shuffled layout can always be
				// solved by sliding.
				switchSlices(emptySlice, index);
			}
		}
		
		/*
		This snippet of code ensures that at least half of the pieces, shuffled around like this, 
		won't be in their original place. If not, they get reshuffled again by the same function.
		*/
		int piecesInPlace = 0;
		for(int i = 0; i<_slices.Length; i++) {
			if(_slices[i].currentX == _slices[i].originalX && _slices[i].currentY == _slices[i].originalY) {
				piecesInPlace++;
			}
		}
		
		// True when fewer than half of the pieces remain in their original place; firstInitialize
		// keeps shuffling until then.
		return piecesInPlace<_slices.Length/2;
	}

	// Swaps slices to perform the Shuffle routine.
	private void switchSlices(int i1, int i2) {

		int oX = _slices[i1].currentX;
		int oY = _slices[i1].currentY;
		
		_slices[i1].setXY(_slices[i2].currentX, _slices[i2].currentY);
		_slices[i2].setXY(oX, oY);
		// Keeps emptySlice pointing at the array slot that holds the empty piece after a swap.
		if(_slices[i1].theEmpty) {
			emptySlice = i1;
		}
		if(_slices[i2].theEmpty) {
			emptySlice = i2;
		}
	}

    // Sliding handler.
	private void click () {
		bool b = false;
		for(int i=0;i<_slices.Length && !b;i++) {
			if(_slices[i].screenRect.Contains(_cachedMPCorrect) && !_slices[i].theEmpty) {
					FotoSliceMO emptySquare = _slices[emptySlice];
					if((emptySquare.currentX == _slices[i].currentX && Mathf.Abs(emptySquare.currentY-_slices[i].currentY) == 1) ||
					   (emptySquare.currentY == _slices[i].currentY && Mathf.Abs(emptySquare.currentX-_slices[i].currentX) == 1))
					{
						// Only a piece orthogonally next to the gap can slide.
						switchSlices(emptySlice, i);
					}
					b = true;
			}
		}
		
		// Any tap on a non-empty piece resets the counter, even when the piece cannot move.
		if(b)
			GameObject.Find("Main Camera").GetComponent<InputController>().resetUselessClicks();
	}

    // Onscreen printer for puzzle squares.
	private void OnGUI() {
		if(_wasinitialized && _active && !transform.root.GetComponent<GameManager>().getGUIManager().isInstruction()) {
			for(int i=0;i<_slices.Length;i++) {
				if(!_slices[i].theEmpty) 
					GUI.DrawTextureWithTexCoords(_slices[i].screenRect, theFoto, _slices[i].originalRect);
			}
		}
	}

}
