/*
 * Runs a letter-ordering puzzle. The letters are sorted left to right by x and their meshes are
 * shuffled, and each click swaps a letter's mesh with its neighbour. updateGame ends the game as
 * won once every letter's mesh name starts with the same character as the finalMeshes entry at
 * that index.
 */
using UnityEngine;

public class Anagram3DManager : miniGameManager  {
	
	public GameObject [] letters;
	public GameObject [] finalMeshes;
	
	protected override void internalAwake () {
		_wasinitialized = false;
	}
	
	protected override void updateGame() {
		if (_active) {
			bool allLettersRight = true;
			// Only first characters are compared, so finalMeshes must be at least as long as
			// letters and every name must be non-empty.
			for (int i = 0; i < letters.Length && allLettersRight; i++) {
				string cm = letters[i].GetComponent<MeshFilter>().mesh.name.Substring(0, 1);
				if (cm != finalMeshes[i].name.Substring(0, 1))
					allLettersRight = false;
			}
			if (allLettersRight) {
				endGame(true);
			}
		}
	}
	
	protected override void firstInitialize() {
		sortLetters();
		// Makes 30 random swaps, and any pair that draws the same index is left unchanged by
		// switchLetters.
		for (int i = 0; i < 30; i++) {
			int i1 = UnityEngine.Random.Range(0, letters.Length);
			int i2 = UnityEngine.Random.Range(0, letters.Length);
			switchLetters(i1, i2);
		}
		base.firstInitialize();
	}
	
	public override void eventFired(GameObject eventObject) {
		base.eventFired(eventObject);
		for (int i = 0; i < letters.Length; i++)
			if (letters[i] == eventObject) {
				int next = i + 1;
				// The last letter swaps with its left neighbour instead: with 5 letters, clicking
				// index 4 swaps meshes 4 and 3.
				if (next >= letters.Length)
					next = i -1;
				switchLetters(i, next);
				GameObject.Find ("Main Camera").GetComponent<InputController>().resetUselessClicks();
			}
	}
	
	void switchLetters(int i1, int i2) {
		if (i1 != i2) {
			Mesh _tmpMesh = letters[i1].GetComponent<MeshFilter>().mesh;
			letters[i1].GetComponent<MeshFilter>().mesh = letters[i2].GetComponent<MeshFilter>().mesh;
			letters[i2].GetComponent<MeshFilter>().mesh = _tmpMesh;
		}
	}
	
	void sortLetters() {
		for (int i1 = 0; i1 < letters.Length; i1++) {
			for (int i2 = i1 + 1; i2 < letters.Length; i2++) {
				if (letters[i1].transform.position.x > letters[i2].transform.position.x) {
					GameObject tmp = letters[i1];
					letters[i1] = letters[i2];
					letters[i2] = tmp;
				}
			}
		}
	}
	
}
