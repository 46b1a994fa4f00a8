using UnityEngine;
using System.Collections;

/// <summary>
/// Every scene object the player can touch. Switches the object and its parts on and off, keeps
/// its state in the save under keys built from the object's name, plays its animations and flies
/// it to the camera when it is picked up.
/// </summary>
public class ItemInfo : MonoBehaviour {

	public string eventBehaviour = "";
	public string touchSpeech = "";
	// Items sharing a multiID stack into one inventory sprite of that name.
	public string multiID = "";
	public GameObject changeLocation;
	public GameObject changeLocationMoveCamera;
	public Vector3 pushForce;

	private string _lastClip = string.Empty;
	private SpriteMovedEventHandler _onMoved;
	private bool _colliderBeforeZoom;

	// A saved state wins over the scene's own, so a reload shows the object as it was left.
	// GameManager calls it for the objects that the scene holds inactive.
	public void Start () {
		string key = name + "_";
		if (!SaveManager.containsKey(key + "active"))
			return;
		eventBehaviour = SaveManager.getStringKey(key + "event");
		touchSpeech = SaveManager.getStringKey(key + "speech");
		_lastClip = SaveManager.getStringKey(key + "clip");
		if (renderer != null) renderer.enabled = SaveManager.getIntKey(key + "renderer") == 1;
		if (collider != null) collider.enabled = SaveManager.getIntKey(key + "collider") == 1;
		if (light != null) light.enabled = SaveManager.getIntKey(key + "light") == 1;
		if (particleSystem != null) {
			if (SaveManager.getIntKey(key + "particles") == 1) particleSystem.Play();
			else particleSystem.Stop();
		}
		if (GetComponent<Rigidbody>() != null && SaveManager.containsKey(key + "px")) {
			transform.position = new Vector3(SaveManager.getFloatKey(key + "px"), SaveManager.getFloatKey(key + "py"), SaveManager.getFloatKey(key + "pz"));
			transform.rotation = new Quaternion(SaveManager.getFloatKey(key + "rx"), SaveManager.getFloatKey(key + "ry"),
				SaveManager.getFloatKey(key + "rz"), SaveManager.getFloatKey(key + "rw"));
		}
		gameObject.SetActive(SaveManager.getIntKey(key + "active") == 1);
	}

	// The pickup: the object flies towards the camera as HOPItem does.
	void Update () {
		if (_onMoved == null)
			return;
		Camera cam = Camera.main;
		if (cam != null)
			transform.position = Vector3.Lerp(transform.position, cam.transform.position, Time.deltaTime * 3f);
		if (cam == null || Vector3.Distance(transform.position, cam.transform.position) < 2f * cam.nearClipPlane) {
			SpriteMovedEventHandler onMoved = _onMoved;
			_onMoved = null;
			onMoved(gameObject);
		}
	}

	public void Serialize () {
		string key = name + "_";
		SaveManager.setIntKey(key + "active", gameObject.activeSelf ? 1 : 0);
		SaveManager.setIntKey(key + "renderer", renderer != null && renderer.enabled ? 1 : 0);
		SaveManager.setIntKey(key + "collider", collider != null && collider.enabled ? 1 : 0);
		SaveManager.setIntKey(key + "light", light != null && light.enabled ? 1 : 0);
		SaveManager.setIntKey(key + "particles", particleSystem != null && particleSystem.isPlaying ? 1 : 0);
		SaveManager.setStringKey(key + "event", eventBehaviour);
		SaveManager.setStringKey(key + "speech", touchSpeech);
		SaveManager.setStringKey(key + "clip", _lastClip);
		if (GetComponent<Rigidbody>() != null) {
			Vector3 p = transform.position;
			Quaternion r = transform.rotation;
			SaveManager.setFloatKey(key + "px", p.x);
			SaveManager.setFloatKey(key + "py", p.y);
			SaveManager.setFloatKey(key + "pz", p.z);
			SaveManager.setFloatKey(key + "rx", r.x);
			SaveManager.setFloatKey(key + "ry", r.y);
			SaveManager.setFloatKey(key + "rz", r.z);
			SaveManager.setFloatKey(key + "rw", r.w);
		}
	}

	public void setActive (bool active) {
		gameObject.SetActive(active);
		Serialize();
	}

	public void setRendererActive (bool active) {
		if (renderer != null) renderer.enabled = active;
		Serialize();
	}

	public void setColliderActive (bool active) {
		if (collider != null) collider.enabled = active;
		Serialize();
	}

	public void setRendererAndColliderActive (bool active) {
		if (renderer != null) renderer.enabled = active;
		setColliderActive(active);
	}

	public void setLightActive (bool active) {
		if (light != null) light.enabled = active;
		Serialize();
	}

	public void setParticlesActive (bool active) {
		if (particleSystem != null) {
			if (active) particleSystem.Play();
			else particleSystem.Stop();
		}
		Serialize();
	}

	public string lastClipPlayed () {
		return _lastClip;
	}

	/// <summary>
	/// Plays the clip on this object's animation, or on a child's; onDone gets this object when it
	/// ends, and the location hears of it through GameManager.animationEndEvent. found (the clip
	/// follows the last one played) is taken and not used.
	/// </summary>
	public void playAnimation (string clip, SpriteMovedEventHandler onDone = null, bool found = false) {
		Animation anim = animation != null ? animation : GetComponentInChildren<Animation>();
		_lastClip = clip;
		Serialize();
		if (anim != null)
			anim.Play(clip);
		StartCoroutine(waitForAnimation(anim, onDone));
	}

	IEnumerator waitForAnimation (Animation anim, SpriteMovedEventHandler onDone) {
		yield return null;
		while (anim != null && anim.isPlaying)
			yield return null;
		if (onDone != null)
			onDone(gameObject);
		GameManager gm = transform.root.GetComponent<GameManager>();
		if (gm != null && gm.getCurrentLocation() != null)
			gm.animationEndEvent(anim != null ? anim.gameObject : gameObject);
	}

	public void startGetAnimation (SpriteMovedEventHandler onMoved) {
		_onMoved = onMoved;
	}

	// While the camera looks into this object its own collider is off, so the objects inside it
	// take the clicks.
	public void setZoomedObject () {
		_colliderBeforeZoom = collider.enabled;
		collider.enabled = false;
	}

	public void unsetZoomedObject () {
		collider.enabled = _colliderBeforeZoom;
	}
}
