using UnityEngine;

/// <summary>
/// Loads the scenes that the menus and the game ask for. In the web player a level may still be
/// streaming in: the request then waits as a download, with its progress, until the level can be
/// loaded.
/// </summary>
public class LoadingManager {

	private static LoadingManager _instance;

	private string _requestedScene = string.Empty;
	private string _lastDownloadRequest = string.Empty;
	private string _lastLoadRequest = string.Empty;

	public static LoadingManager getInstance() {
		if (_instance == null)
			_instance = new LoadingManager();
		return _instance;
	}

	// Called by the new scene once it has started: the load that brought it is done.
	public void onStartScene() {
		_lastLoadRequest = string.Empty;
	}

	public void tryToLoadScene(string sceneName) {
		_requestedScene = sceneName;
	}

	public void onUpdate() {
		if (_requestedScene == string.Empty)
			return;
		if (!Application.CanStreamedLevelBeLoaded(_requestedScene)) {
			_lastDownloadRequest = _requestedScene;
			return;
		}
		_lastDownloadRequest = string.Empty;
		_lastLoadRequest = _requestedScene;
		_requestedScene = string.Empty;
		Application.LoadLevel(_lastLoadRequest);
	}

	public string getLastDownloadRequest() {
		return _lastDownloadRequest;
	}

	public string getDownloadProgressMessage() {
		int progress = (int)(Application.GetStreamProgressForLevel(_lastDownloadRequest) * 100);
		return "Downloading... " + progress + "%";
	}

	public string getLastLoadRequest() {
		return _lastLoadRequest;
	}
}
