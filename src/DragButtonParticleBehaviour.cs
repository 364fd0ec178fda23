/*
 * Plays this object's particle system together with a LineDrawer line for one particle lifetime,
 * then stops both. Unless playAtStart is set, both start hidden.
 */
using UnityEngine;

public class DragButtonParticleBehaviour : MonoBehaviour {

	protected ParticleSystem ps;
	public LineDrawer ld;
	protected Color originalColor;
	protected float originalLineSize;
	public bool playAtStart;

	// Use this for initialization
	void Start () {
		originalColor = ld.initialColor;
		originalLineSize = ld.lineSize;
		ps = gameObject.GetComponent<ParticleSystem>();
		if(!playAtStart){
			ps.Pause();
			// A line size of zero is how the line is hidden.
			ld.lineSize = 0;
		}
	}

	//Public accesor functions
	public void Play(){
		ps.Play();
		ld.lineSize = originalLineSize;
		// Reset runs after startLifetime seconds.
		Invoke("Reset", ps.startLifetime);
	}

	protected void Reset(){
		ps.Stop();
		ld.lineSize = 0;
	}
}
