/*
 * Gives an attached particle system a random head start of up to duration × simulationVariance
 * seconds, then plays it.
 */
using UnityEngine;

public class RandomizeParticleSystem : MonoBehaviour {
	private ParticleSystem ps;
	public float simulationVariance = 1f;
	
	// Use this for initialization
	void Start () {
		if ((ps = (ParticleSystem)gameObject.GetComponent("ParticleSystem"))!=null) {
			ps.Simulate(ps.duration * Random.value * simulationVariance);
			ps.Play();
		}
	}
}
