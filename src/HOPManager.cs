using UnityEngine;
using System.Collections;

/**
 * This component handles minigames with the basic rules of hidden object puzzles.
 * HOPItem components should be childs of the HOPManager one.
 */
public class HOPManager : miniGameManager {

    /**
	 * The number of picked item per row to word written items.
	 */
	public static int DISPLAY_TEXT_ITEMS =8;

    /**
	 * The number of picked item per row to image items.
	 */
	public static int DISPLAY_IMG_ITEMS =4;

	/**
     * Whether or not items should appear as images rather than words.
	 */
	public bool imageHOP;
	
	private ArrayList _hopChildren;//all the child items for this HOP minigame
	private int itemsCount = 0;//number of item left to be found
	
    private GUIStyle hopInnerStyle;//for box style
	private GUIStyle hopstyle;//background style
	private Rect hopRect;//in percentage of the screen dimension
	private float fieldWidth;//in pixels
	private float fieldHeight;
	private float sField;//squared field
	private float margX;
	private float margY;
	private int itemsToDisplay;
	
    protected override void internalAwake() {
    }
	
	/**
	 * Gets all children HOPItems and computes gui sizes.
	 */
	protected override void firstInitialize() {
		_blockingMaximumTime = false;
		
		// FindObjectsOfType searches the whole scene and returns only active items; the filter
		// below keeps those belonging to this minigame.
		HOPItem[] hopItem= FindObjectsOfType(typeof(HOPItem)) as HOPItem[] ;
		
		_hopChildren = new ArrayList();
		
		/* Finds and stores every item that's make part of this mingame 
			 according to their parents (the objects that hold ItemInfo which is the
			 item that actually triggers the event).
		 */
		foreach(HOPItem hi in hopItem) {
			// Only items up to four levels below this object are collected; more deeply nested
			// items are never part of the game.
			Transform above = hi.transform.parent;
			for(int level = 1; level < 4 && above != null && above != gameObject.transform; level++)
				above = above.parent;
			if(above == gameObject.transform) {
				_hopChildren.Add(hi);
				// itemsCount starts as the number of collected items and drops by one for each
				// touch counted in eventFired.
				itemsCount++;
			}

		}

		/* Sorts the child items according to their specified order index.
		 */
		for(int i=0; i<_hopChildren.Count; i++) {
			// Exchange sort by ascending index. OnGUI and eventFired both walk the list in this
			// order, so it decides which items are listed first.
			for(int j=i+1; j<_hopChildren.Count; j++) {
				   if( ((HOPItem)_hopChildren[i]).index  
					  >((HOPItem)_hopChildren[j]).index) {
						object o = _hopChildren[i];
						_hopChildren[i] = _hopChildren[j];
						_hopChildren[j] = o;
				}
			}
		}
		
		hopInnerStyle = new GUIStyle();
		hopstyle = gameObject.transform.root.GetComponent<GUIManager>().getHOPGUIStyle();
		hopInnerStyle.font = hopstyle.font;
		hopInnerStyle.fontSize = hopstyle.fontSize;
		hopInnerStyle.richText = hopstyle.richText;
		hopRect = gameObject.transform.root.GetComponent<GUIManager>().getHOPRect();
		
		if(!imageHOP) {
			// Text mode uses four columns, each 20% of the panel width, starting at a 10% margin.
			// Rows are 25% of the height, starting at 45%. With 8 items this gives 2 rows of 4.
			fieldWidth = hopRect.width*0.8f*0.25f;//field width for text name
			fieldHeight = hopRect.height*0.5f*0.5f;//field height for text name
            itemsToDisplay = DISPLAY_TEXT_ITEMS;
		}else{
			fieldWidth = hopRect.width*0.2f;//field width for image
			fieldHeight = hopRect.height*0.6f;//field height for image
			// Uses the smaller side so each image cell stays square.
			sField = fieldWidth<fieldHeight ? fieldWidth : fieldHeight;
			// Four squares and five equal gaps fill the width. For example, width 1000 gives
			// sField 200 and margX (1000-800)/5 = 40.
			margX = (hopRect.width-sField*4)/5;
			margY = (hopRect.height-sField)/3;
			itemsToDisplay = DISPLAY_IMG_ITEMS;
		}
		
		base.firstInitialize();
	}

    /**
	 * Checks that every item has been found after all items have been displayed.
	 */
	protected override void updateGame() {
		// The win is only evaluated after every listed item has been touched.
		if(!_active || itemsCount >0) 
			return;
		
		bool allFinished = true;
		foreach(HOPItem hi in _hopChildren) {
			// An item that is still animating or still active blocks the win, so endGame waits for
			// the last found animation to finish.
			if(hi.getAnimationState() || hi.gameObject.activeInHierarchy) 
				allFinished = false;
		}
		if(allFinished) {
			endGame(true);
		}
	}
	
	/**
	 * Displays part of the GUI in this minigame, every item's name or image shown at the bottom.
	 */
	private void OnGUI() {
		// A lower GUI.depth draws on top of GUI with a higher depth.
		GUI.depth = 2;
		
		if(_active && _wasinitialized) {
		
			GUI.BeginGroup(hopRect,hopstyle);
            int itemCounter = 0;
			/* Cycles through child items, checks if an item is _active (passed false if it has 
				 already been found) and then proceeds to print it on the screen.
			 */
			if(!imageHOP) {
				// Only the first itemsToDisplay active items are listed. Found items become
				// inactive, so later items move up into their slots.
				for(int i=0; i < _hopChildren.Count && itemCounter < itemsToDisplay; i++) {
					HOPItem hi = (HOPItem)_hopChildren[i];
					if(!hi.gameObject.activeInHierarchy)
						continue;
					
					// Position and size of the item's name/image onscreen.
					Rect box = new Rect(hopRect.width*0.1f + (itemCounter%4)*fieldWidth,
					            hopRect.height*0.45f + (itemCounter/4)*fieldHeight,
					            fieldWidth,
					            fieldHeight);
					
					string s;
					
					/* Checks if the item has just been found (i.e. it's hidden behind
						 a cover object), if so it makes its name appear brown; then it proceeds
						 printing the item.
					 */
					if(hi.coverObj!=null && hi.coverObj.activeInHierarchy
                        && hi.coverObj.GetComponent<Renderer>() != null && hi.coverObj.GetComponent<Renderer>().enabled) {
						// Brown marks an item whose cover object is active and visibly rendered.
						s = "<color=brown>" + AndroidStringsReader.GetString(hi.strIDName) + "</color>";
					}else
                    {
						s = AndroidStringsReader.GetString(hi.strIDName);
					}
					//print the item's name/image, styled as an unchecked box
					GUI.Box(box,s,hopInnerStyle);
					itemCounter++;
				}
			}else {
				for(int i=0; i < _hopChildren.Count && itemCounter<itemsToDisplay; i++) {
					HOPItem hi = (HOPItem)_hopChildren[i];
					if(!hi.gameObject.activeInHierarchy) continue;
					
						// Position and size of the item's name/image onscreen.
						Rect box = new Rect(margX+(itemCounter%4)*(sField+margX),
						            2.4f*margY,
						            sField, sField);
					if(hi.hopSprite != null)
						GUI.DrawTexture(box, hi.hopSprite.texture);
						itemCounter++;
					}
				}
			
			GUI.EndGroup();
		}
	}
	
	/**
	 * Called when an object is touched.
	 */
	public override void eventFired(GameObject eventObject) {
		base.eventFired(eventObject);
        //if the touched object is a hop item and is an active one...
		if(eventObject.GetComponent<HOPItem>()!=null)
        {
            // ... then loops through those still to be displayed ...
            for (int itemCounter = 0, i = 0; i < _hopChildren.Count && itemCounter < itemsToDisplay; i++)
            {
                HOPItem hi = (HOPItem)_hopChildren[i];
                if(!hi.gameObject.activeInHierarchy)
					continue;
				
				/* ... and, if the event object is also an active item (i.e. its name/image)
					 appear on an unchecked box on the bottom of the screen, calls the function that
					 checks whether the object has just been found automatically.
				 */
				if(eventObject.GetComponent<HOPItem>()==hi) {
                    eventObject.GetComponent<HOPItem>().onTouch();
					itemsCount--;
				}
				itemCounter++;
			}
		}
	}
	
}
