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

	void Start () {
		_gameManager = transform.root.GetComponent<GameManager>();
		_gui = transform.root.GetComponent<GUIManager>();
	}

	void Update () {
		if (_gameManager.getCurrentLocation() == null)
			return;
		if (_gui.getMapMode()) {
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
		}
		if (_pressed != null && !_itemDragged && isInventoryItem(_pressed) && Vector3.Distance(mouse, _pressedAt) > DRAG_DISTANCE) {
			_gui.startMoveItemDrag(_pressed);
			_itemDragged = true;
		}
		if (Input.GetMouseButtonUp(0)) {
			if (free && !_itemDragged)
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
		else if (isInventoryItem(hit))
			_gameManager.moveItemToInventory(hit.collider);
		else if (hit.GetComponent<CatControl>() != null)
			hit.GetComponent<CatControl>().onTouch();
		else if (zoomCamera(hit) != null && _gameManager.getZoomedObject() != hit)
			_gameManager.gotoCameraZoom(zoomCamera(hit), hit, true, false);
		else {
			TargetItem target = hit.GetComponent<TargetItem>();
			bool used = speech || (info != null && info.changeLocation != null)
				|| (target != null && (target.allowClick || target.acceptItems.Length == 0));
			// A mini-game clears the count itself on a valid move.
			if (!used) _uselessClicks++;
			_gameManager.eventHit(hit);
			if (!used) {
				checkClickLimit();
				return;
			}
		}
		_uselessClicks = 0;
	}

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
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mouse), out hit, cam.farClipPlane))
			return hit.transform.gameObject;
		return null;
	}

	// An item goes to the inventory when it has a sprite there, under its name or its multiID.
	private bool isInventoryItem (GameObject go) {
		ItemInfo info = go.GetComponent<ItemInfo>();
		if (info == null || go.tag == "bonus_item" || go.tag == "gold_coin")
			return false;
		string itemName = info.multiID != null && info.multiID != "" ? info.multiID : go.name;
		return Resources.Load<Sprite>("_Sprites/" + itemName) != null;
	}

	// An object that the camera can look into holds a camera of its own.
	private Camera zoomCamera (GameObject go) {
		return go.GetComponentInChildren<Camera>();
	}
}
