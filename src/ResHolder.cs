/*
 * Holds texture and audio arrays that are filled on the component, and finds an entry by its asset
 * name.
 */
using UnityEngine;

public class ResHolder : MonoBehaviour
{
    public Texture2D[] textures;
    public AudioClip[] audioClips;
    
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Linear search that skips empty slots and returns the first match, or null when no name
	/// matches.
	/// </summary>
	public Texture2D FindTexture (string name)
	{
		for (int i = 0; i < textures.Length; i++)
		{
            if (textures[i] != null)
			if (textures[i].name == name)
				return textures[i];
		}
		return null;
	}
	
	public AudioClip FindAudio (string name)
	{
		for (int i = 0; i < audioClips.Length; i++)
		{
            if (audioClips[i] != null)
			if (audioClips[i].name == name)
				return audioClips[i];
		}
		return null;
	}
}
