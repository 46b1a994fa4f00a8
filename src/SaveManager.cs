/*
 * Stores save data in PlayerPrefs under keys prefixed with the current save name and an
 * underscore, so each save name owns its own group of keys. Start sets the prefix to
 * defaultSaveName and setSaveName switches it, and every static accessor builds its key the same
 * way.
 */
using System;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
	public static string defaultSaveName = "autosave";
	
	private static string _currentSaveName;
	
	// Use this for initialization
	void Start ()
	{
		_currentSaveName = defaultSaveName;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public static void setSaveName(string newName)
	{
		_currentSaveName = newName;
	}
	
	public static void SaveGame()
	{
		// The saved flag is written first; it is the key that isSavedGame looks for.
		PlayerPrefs.SetInt(_currentSaveName + "_saved", 1);
        // Save items info.

        UnityEngine.Rigidbody[] toInit = UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody[];

        foreach (UnityEngine.Rigidbody r in toInit)
        {
            if (r.gameObject.GetComponent<ItemInfo>() != null)
            {
                r.gameObject.GetComponent<ItemInfo>().Serialize();
            }
        }

        // PlayerPrefs.Save writes the pending changes to disk, including those made by each
        // Serialize call above.
        PlayerPrefs.Save();
	}
	
	public static bool isSavedGame()
	{
		// Both checks read the same key, _currentSaveName + "_saved", so a save counts only when
		// that key exists and holds 1.
		return PlayerPrefs.HasKey(_currentSaveName + "_saved") && SaveManager.getIntKey("saved") == 1;
	}

	public static int getIntKey(string key)
	{
		return PlayerPrefs.GetInt(_currentSaveName + "_" + key, 0);
	}

	public static string getStringKey(string key)
	{
		return PlayerPrefs.GetString(_currentSaveName + "_" + key, string.Empty);
	}

	public static float getFloatKey(string key)
	{
		return PlayerPrefs.GetFloat(_currentSaveName + "_" + key, 0.0f);
	}

	public static void setIntKey(string key, int val)
	{
		PlayerPrefs.SetInt(_currentSaveName + "_" + key, val);
	}

	public static void setStringKey(string key, string val)
	{
		PlayerPrefs.SetString(_currentSaveName + "_" + key, val);
	}

	public static void setFloatKey(string key, float val)
	{
		PlayerPrefs.SetFloat(_currentSaveName + "_" + key, val);
	}

	public static void deleteKey(string key)
	{
		PlayerPrefs.DeleteKey(_currentSaveName + "_" + key);
	}

    public static void deleteAll()
    {
        // Clears every PlayerPrefs key, not only the keys of the current save name.
        PlayerPrefs.DeleteAll();
    }

	public static bool containsKey(string key)
	{
		return PlayerPrefs.HasKey(_currentSaveName + "_" + key);
	}
	
	public static void Reset(string sceneNumber)
	{
        // Wipes everything first so that the scene and the saved flag written after it survive;
        // the result reads as a saved game that starts in sceneNumber.
        deleteAll();
        setStringKey("scene", sceneNumber);
        PlayerPrefs.SetInt(_currentSaveName + "_saved", 1);
        PlayerPrefs.Save();
	}
}
