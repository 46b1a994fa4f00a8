using UnityEngine;

public class CameraController : MonoBehaviour {
	private Quaternion _rotationTarget;
	private Vector3 _positionTarget;
	private float _fieldOfViewTarget;
	private GameManager gameManager;
	private float _moveDistance;

	private event CameraMovedEventHandler cameraMoved;

	void Start () {
		_fieldOfViewTarget = LocationInfo.DEFAULT_FOV;
		_rotationTarget = transform.rotation;
		_positionTarget = transform.position;
		gameManager = gameObject.transform.root.GetComponent<GameManager>();
		cameraMoved = null;
	}

	void Update () {
		// Each frame closes a fixed fraction of the gap, so the camera only approaches the target
		// and never lands exactly on it.
		transform.rotation = Quaternion.Slerp(transform.rotation, _rotationTarget, Time.deltaTime*3);
		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, _fieldOfViewTarget, Time.deltaTime*3);
		transform.position = Vector3.Lerp(transform.position, _positionTarget, Time.deltaTime*3);
		// This is why the callback fires within _moveDistance, not at the exact target.
		if (cameraMoved!=null && Vector3.Distance(transform.position, _positionTarget)<=_moveDistance) {
			CameraMovedEventHandler moved = cameraMoved;
			// Cleared before the call so a callback that starts another slow move keeps its new
			// delegate.
			cameraMoved = null;
			moved();
		}
	}
		
	public void recallDelegate() {
		if (cameraMoved!=null) {
			CameraMovedEventHandler moved = cameraMoved;
			cameraMoved = null;
			moved();
		}
	}
	public void controlCamera(Transform moveTo, float newFOV, bool slowRotate, CameraMovedEventHandler cameraMovedDel = null) {
		if (slowRotate) {
			_fieldOfViewTarget = newFOV;
			_rotationTarget = moveTo.rotation;
			_positionTarget = moveTo.position;
			cameraMoved = cameraMovedDel;
			// Ten percent of the starting distance, e.g. 20 units away means firing within 2. A
			// zero distance gives 0, and 0 <= 0 fires on the next Update.
			_moveDistance = Vector3.Distance(transform.position, _positionTarget)*0.1f;
		}
		else {
			transform.rotation = moveTo.rotation;
			_rotationTarget = transform.rotation;
			transform.position = moveTo.position;
			_positionTarget = transform.position;
			camera.fieldOfView = newFOV;
			_fieldOfViewTarget = camera.fieldOfView;
			// A delegate pending from an earlier slow move is left set and fires on the next
			// Update, because the camera already sits on its target.
			if (cameraMovedDel!=null)
				cameraMovedDel();
		}
		gameManager.getGUIManager().removeCurrentHint();
	}
	
	public void finishCameraAnimation() {
		transform.root.GetComponent<GameManager>().setActiveCutscene(null);
	}
}
