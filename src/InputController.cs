using UnityEngine;

/// <summary>
/// Turns clicks in the 3D scene into game actions; it sits on "Main Camera". Clicks on the HUD,
/// in an open diary, during a drag or a cutscene are left alone; while the map is open the clicks
/// go to it.
/// </summary>
public class InputController : MonoBehaviour {

	// How far the mouse moves while pressed on an item before the item is dragged.
	private const float DRAG_DISTANCE = 10f;

	private GameManager _gameManager;
	private GUIManager _gui;
	private int _uselessClicks;
	private float _cursorDelay;
	private GameObject _pressed;
	private Vector3 _pressedAt;
	private bool _itemDragged;
	// The press was in the world: not on the HUD, a message, the diary or the map.
	private bool _worldPress;

	void Start () {
		_gameManager = transform.root.GetComponent<GameManager>();
		_gui = transform.root.GetComponent<GUIManager>();
	}

	void Update () {
		if (_gameManager.getCurrentLocation() == null)
			return;
		if (_gui.getMapMode()) {
			_worldPress = false;
			if (Input.GetMouseButtonDown(0) && MiniMap.manageClicks(_gameManager))
				_gui.turnOffMap();
			return;
		}

		Vector3 mouse = Input.mousePosition;
		bool free = !_gui.findIfMouseInterfereWithGUI(mouse) && !_gui.isDragging() && _gameManager.getActiveCutscene() == null;
		GameObject hit = free ? objectAt(mouse) : null;

		if (Input.GetMouseButtonDown(0)) {
			_pressed = hit;
			_pressedAt = mouse;
			// The HUD's check leaves out the credits, whose button also acts on the press.
			AnimatedMessage credits = _gui.AnimatedMessages;
			_worldPress = free && (credits == null || credits.getActiveMessage() == null || !credits.theRect().Contains(new Vector2(mouse.x, Screen.height - mouse.y)));
		}
		// The drag takes the sprite named after the object; a stacked item is picked up by a click.
		if (_pressed != null && !_itemDragged && Vector3.Distance(mouse, _pressedAt) > DRAG_DISTANCE && isInventoryItem(_pressed) && hasSprite(_pressed.name)) {
			_gui.startMoveItemDrag(_pressed);
			_itemDragged = true;
		}
		if (Input.GetMouseButtonUp(0)) {
			if (free && _worldPress && !_itemDragged)
				click(hit);
			_pressed = null;
			_itemDragged = false;
		}

		_cursorDelay -= Time.deltaTime;
		if (_cursorDelay <= 0) {
			_cursorDelay = MainConsts.CURSOR_MOUSEOVER_FREQ;
			if (hit == null) _gui.setPointerCursor();
			else if (hit.GetComponent<ItemInfo>() != null && hit.GetComponent<ItemInfo>().changeLocation != null) _gui.setWalkCursor();
			else if (zoomCamera(hit) != null) _gui.setMagnifierCursor();
			else _gui.setHandCursor();
		}
	}

	// The mini-games drawn by the GUI read the mouse themselves and clear the count on a valid move.
	public void resetUselessClicks () {
		_uselessClicks = 0;
	}

	private void click (GameObject hit) {
		if (hit == null) {
			uselessClick();
			return;
		}
		ItemInfo info = hit.GetComponent<ItemInfo>();
		bool speech = info != null && info.touchSpeech != null && info.touchSpeech != "";
		if (speech)
			_gui.setActiveSpeechById(info.touchSpeech);

		if (hit.tag == "bonus_item")
			_gameManager.bonusHit(hit.collider);
		else if (hit.tag == "gold_coin")
			_gameManager.goldHit(hit.collider);
		else if (isInventoryItem(hit)) {
			_gameManager.moveItemToInventory(hit.collider);
			_gameManager.eventHit(hit);
		}
		else if (hit.GetComponent<CatControl>() != null)
			hit.GetComponent<CatControl>().onTouch();
		else if (zoomCamera(hit) != null && _gameManager.getZoomedObject() != hit)
			_gameManager.gotoCameraZoom(zoomCamera(hit), hit, true, false);
		else
			_gameManager.eventHit(hit);
		_uselessClicks = 0;
	}

	// A useless click hits no object.
	private void uselessClick () {
		_uselessClicks++;
		checkClickLimit();
	}

	// Past the difficulty's limit the player pays: a full hint gauge empties and refills again.
	// The code offers no other penalty, and a hint is what random clicking tries to get around.
	private void checkClickLimit () {
		if (_uselessClicks > _gameManager.getClickLimit()) {
			_uselessClicks = 0;
			_gameManager.restartHintTimer();
		}
	}

	private GameObject objectAt (Vector3 mouse) {
		Camera cam = Camera.main;
		GameObject nearest = null;
		float distance = float.MaxValue;
		if (cam == null)
			return null;
		// An object whose renderer is switched off is hidden and takes no click; click areas have none.
		foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(mouse), cam.farClipPlane))
			if (hit.distance < distance && (hit.collider.renderer == null || hit.collider.renderer.enabled)) {
				nearest = hit.transform.gameObject;
				distance = hit.distance;
			}
		return nearest;
	}

	// An item goes to the inventory when it has a sprite there, under its name or its multiID.
	private bool isInventoryItem (GameObject go) {
		ItemInfo info = go.GetComponent<ItemInfo>();
		if (info == null || go.tag == "bonus_item" || go.tag == "gold_coin")
			return false;
		return hasSprite(info.multiID != null && info.multiID != "" ? info.multiID : go.name);
	}

	private bool hasSprite (string itemName) {
		return Resources.Load<Sprite>("_Sprites/" + itemName) != null;
	}

	// An object that the camera can look into holds a camera of its own.
	private Camera zoomCamera (GameObject go) {
		return go.GetComponentInChildren<Camera>();
	}
}
