using UnityEngine;

/**
 * This class describes the multi-foto switch minigame manager.
 */
public class MultiFotoSwitchGameManager : miniGameManager {
    public Texture2D backgroundFoto;
	public Texture2D[] theFotos; //these textures must be squared for the game to work

	private int[] _currentSlices;
	private float rW,rH;
	private Rect backRect;
    private FotoSlice[] _slices; // The 4x3 single possible slices that can be tapped on screen.

	//the variables below are reused to avoid redundant heap allocations
	//and so they don't need to be initialized at every frame that is rendered
	private bool _cachedMouseButtonDown;
	private Vector3 _cachedMousePosition;
	private Vector2 _cachedMPCorrect;

    // Initializes variables the first time the minigame is played.
    protected override void internalAwake () {
        _wasinitialized = false;
    }

    // Monitors the status of the game (i.e. constant update of the game engine).
    // It checks if there is any image that has not been switched to the right frame.
    protected override void updateGame () {
		if (!_active)
            return;
		
        _cachedMouseButtonDown = Input.GetMouseButtonDown(0);
        _cachedMousePosition = Input.mousePosition;
        _cachedMPCorrect = new Vector2(_cachedMousePosition.x, Screen.height-_cachedMousePosition.y); //being upside down, it has to be corrected
        if(_cachedMouseButtonDown) {
            click();
        }

        bool b = true;
        for(int i=0; i<_currentSlices.Length && b; i++) {
			// Frame 0 is the target for every slice.
			if(_currentSlices[i]!=0) { // If even just one image is not switched...
                b = false;				// ... the game is not finished.
			}
		}

		// If all images are where they're supposed to be, end minigame.
		if(b) {
			endGame(true);
		}
    }

    protected override void firstInitialize()
    {
        // Images are divided in their vertical and horizontal slices. As it is set now,
        // the picture is composed by 4 horizontal images and 3 vertical, so 12 slices in total.
        _currentSlices = new int[12];
        _slices = new FotoSlice[12];

        int c = 0;

        // Image onscreen resizing based on their proportion.
        float r = 1.0f * theFotos[0].width / theFotos[0].height;

        if (Screen.width < Screen.height)
        {
            rW = (int)((Screen.width) * 0.9);
            rH = (int)(rW / r);
        }
        else {
            rH = (int)((Screen.height) * 0.9);
            rW = (int)(rH * r);
        }

        if (rW > Screen.width)
        {//enlarged width, to proportionally reduce height 
            rH = rH * (Screen.width * 0.9f / rW);
            rW = Screen.width * 0.9f;
        }

        if (rH > Screen.height)
        {//enlarged height, to proportionally reduce width 
            rW = rW * (Screen.height * 0.9f / rH);
            rH = Screen.height * 0.9f;
        }

        // The background fills the same centered rect as the slices.
        backRect = new Rect((Screen.width - rW) / 2, (Screen.height - rH) / 2, rW, rH);
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 3; y++)
            {
				// Initializes slices for onscreen display. The current slice index for any slice object
				// is chosen randomly in this first stage.
                _currentSlices[c] = Random.Range(0, theFotos.Length);
                // Slices are laid out on a 4-column by 3-row grid.
                _slices[c++] = new FotoSlice(x, y, rW, rH);
            }
        }

        base.firstInitialize();
    }

    // Click handler: goes to next image if player taps on screen.
    private void click()
    {
		bool b = false;
		for(int i=0;i<_currentSlices.Length && !b;i++) {
			if(_slices[i].screenRect.Contains(_cachedMPCorrect)) {
				b = true;
				// If current slice is the last present in the array, then it is put back to first frame.
				// Also, every tap triggers a slice change to next frame of the gallery.
				if(++_currentSlices[i]>=theFotos.Length) _currentSlices[i] = 0;
			}
		}
		
		if(b)
			GameObject.Find("Main Camera").GetComponent<InputController>().resetUselessClicks();
    }

	// Graphic component of the minigame. The background is displayed with a simple texture
	// while the slices are displayed with a texture and with a link to the Textures so
	// the appropriate frame can be displayed in real time.
    void OnGUI()
    {
		if(_wasinitialized && _active && !transform.root.GetComponent<GameManager>().getGUIManager().isInstruction()) {
			
			if(backgroundFoto!=null) GUI.DrawTexture(backRect, backgroundFoto);
			
			for(int i=0;i<_slices.Length;i++) {
				GUI.DrawTextureWithTexCoords(_slices[i].screenRect, theFotos[_currentSlices[i]], _slices[i].originalRect);
			}
		}
    }

}
