using UnityEngine;

public class BlinkingLight : MonoBehaviour {
	public float blinkRate;
	public Light theLight; 
	public GameObject theBulb; 
	public Material bulbLighting;
	public Material bulbNotLighting;
	public bool blinkingOn;
	public GameObject theFilament; 
	public Material filamentLighting;
	public Material filamentNotLighting;
	public bool randomBlink;
	
	private int _blinkState;
	private float delayCount;
	
	void Start() {
		_blinkState = 0;
		// A zero rate disables blinking for good, even if blinkingOn was set in the inspector.
		if (blinkRate == 0) blinkingOn = false;
		if (!randomBlink)
			delayCount = blinkRate;
		else
			delayCount = Random.value*blinkRate;
	}
	
	void Update() {
		if (blinkingOn) {
			if (theLight!=null && theBulb!=null) {
				// The countdown pauses while the bulb is inactive, so the light resumes mid-cycle
				// when it is shown again.
				if (theBulb.gameObject.activeInHierarchy) {
					delayCount-=Time.deltaTime;
					if(delayCount<0) {
						if (!randomBlink)
							delayCount = blinkRate;
						else
							delayCount = Random.value*blinkRate;
						// _blinkState starts at 0, so the first toggle turns the light on.
						if (_blinkState==1)
							turnOff(true);
						else
							turnOn(true);
					}
				}
			}
		}
	}
	
	public void turnOff(bool temporary) {
		// theLight must carry an ItemInfo component.
		theLight.GetComponent<ItemInfo>().setActive(false);
		theBulb.renderer.material = bulbNotLighting;
		if (theFilament!=null) theFilament.renderer.material = filamentNotLighting;
		_blinkState = 0;
		// A permanent call stops the blinking loop; turnOn does the same, so the light stays in
		// whichever state was set.
		if (!temporary) blinkingOn=false;
	}
	
	public void turnOn(bool temporary) {
		theLight.GetComponent<ItemInfo>().setActive(true);
		theBulb.renderer.material = bulbLighting;
		if (theFilament!=null) theFilament.renderer.material = filamentLighting;
		_blinkState = 1;
		if (!temporary) blinkingOn=false;
	}
}
