/*
 * Empties this object's ParticleSystem of live particles, including those of its child systems.
 */
using UnityEngine;

public class ClearParticles : MonoBehaviour {

	public ClearParticles(){}

	public void Clear(){

		ParticleSystem toClear = gameObject.GetComponent<ParticleSystem>();

		toClear.Clear(true);
	}

}
