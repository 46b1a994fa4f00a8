/*
 * Reacts when the player drags an item onto this object or clicks it. A drag is checked against
 * the accepted item names, and for names containing "_multi" also against a required sprite count;
 * a wrong drag triggers the location's bad-drag speech. A valid drag or a permitted click plays
 * sounds and animations. It also applies the configured collider, renderer and object toggles
 * through each target's ItemInfo, then optionally shows a speech via GUIManager. With
 * animationsFirst set and at least one animation, the toggles wait until onAnimated has counted
 * down every animation callback, with _animNums as the state shared by doAnimations and
 * onAnimated.
 */
using UnityEngine;

public class TargetItem : MonoBehaviour {
	
	public GameObject[] colliderActivate;
	public GameObject[] colliderDeactivate;
	public GameObject[] rendererActivate;
	public GameObject[] rendererDeactivate; 
	public GameObject[] objectActivate;
	public GameObject[] objectDeactivate;
	public GameObject[] objectAnimate;
	public string[] animationName;
	public GameObject[] soundSource;
	public string[] acceptItems;
	public string wrongDragSpeech;
	public string activationSpeech;
	public bool animationsFirst = true;
	public bool allowClick = false;
	
	/// <summary>
	/// Number of animation callbacks still outstanding; set by doAnimations and decremented by
	/// onAnimated.
	/// </summary>
	private int _animNums;
	
	public bool handleDrag(GameManager gm, string dragObject) {
		bool valid = isObjectAccepted(gm, dragObject);
		if (valid) {
			// When animations run first, activations are deferred to onAnimated and run once the
			// last animation finishes.
			if (!(animationsFirst && objectAnimate.Length>0))
				doActivations();	
			doAnimations();
		}
		// else wrong
		return valid;
	}

	public void handleClick() {
		// A click only acts when explicitly allowed or when the target accepts no dragged items at
		// all.
		if (allowClick || acceptItems.Length==0) {
			if (!(animationsFirst && objectAnimate.Length>0))
				doActivations();	
			doAnimations();
		}
	}
	
	public bool isObjectAccepted(GameManager gm, string dragObject) {
		bool retVal = false;
		if (dragObject.Contains("_multi")) {
			// Reads the single digit after "_multi", so "key_multi3" needs 3, and rejects the drag
			// unless GameState's sprite count for that name matches.
			int reqv = int.Parse(dragObject.Substring(dragObject.IndexOf("_multi")+6, 1));
			int objv = GameState.getInstance().getSpriteCount(dragObject);
			if (reqv != objv) {
				gm.getCurrentLocation().GetComponent<LocationInfo>().badDragSpeech(wrongDragSpeech);
				return false;
			}
		}
		// Exact string match against each accepted name; duplicates in acceptItems have no effect.
		foreach (string acceptedItem in acceptItems) {
			if (acceptedItem==dragObject) {
				retVal = true;
			}
		}
		if (!retVal) {
			gm.getCurrentLocation().GetComponent<LocationInfo>().badDragSpeech(wrongDragSpeech);
		}
		return retVal;
	}
	
	public void onAnimated(GameObject what) {
		GameManager gm = transform.root.GetComponent<GameManager>();
		// Each registration made per animation in doAnimations is released here as its callback
		// arrives.
		gm.getCurrentLocation().GetComponent<LocationInfo>().unregisterDelegate(gm, "target_"+name);
		_animNums--;
		if (animationsFirst && _animNums <= 0) {
			doActivations();
		}
	}
	
	private void doActivations() {
		foreach (GameObject go in colliderActivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setColliderActive(true);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
		foreach (GameObject go in colliderDeactivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setColliderActive(false);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
		foreach (GameObject go in rendererActivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setRendererActive(true);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
		foreach (GameObject go in rendererDeactivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setRendererActive(false);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
		foreach (GameObject go in objectActivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setActive(true);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
		foreach (GameObject go in objectDeactivate) {
			if (go.GetComponent<ItemInfo>() != null)
				go.GetComponent<ItemInfo>().setActive(false);
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
		}
	
		// A null or empty activationSpeech means no speech is shown.
		if (activationSpeech != null && activationSpeech!=string.Empty) {
			gameObject.transform.root.GetComponent<GUIManager>().setActiveSpeechById(activationSpeech, null);	
		}
	}
	
	private void doAnimations() {
		for (int i=0; i<soundSource.Length; i++) {
			soundSource[i].GetComponent<AudioSource>().PlayDelayed(0);
		}
		
		// objectAnimate and animationName are parallel arrays, so index i pairs an object with its
		// clip name.
		if (objectAnimate.Length!=animationName.Length) {
			throw new UnityException("Invalid animation definition in TargetItem of "+gameObject.name);
		}
		
		_animNums = objectAnimate.Length;
		for (int i=0; i<objectAnimate.Length; i++) {
			GameObject go = objectAnimate[i];
			string animName = animationName[i];
			if (go.GetComponent<ItemInfo>() != null) {
				// A hidden renderer is enabled first so the animation is visible.
				if (go.renderer!=null && !go.renderer.enabled)
					go.GetComponent<ItemInfo>().setRendererActive(true);
				GameManager gm = transform.root.GetComponent<GameManager>();
				gm.getCurrentLocation().GetComponent<LocationInfo>().registerDelegate(gm, "target_"+name);
				go.GetComponent<ItemInfo>().playAnimation(animName, new SpriteMovedEventHandler(onAnimated), false);
			}
			else 
				throw new UnityException("No ItemInfo component in "+go.name);
	
		}
	}
	
}
