using UnityEngine;

/// <summary>
/// Moves a hidden orbiter around this object and leaves a coloured particle point at each step,
/// drawing a trail.
/// </summary>
public class Orbit : MonoBehaviour {

	protected GameObject ToOrbit;
	//called distance of the orbit. Define the distance that the particles are going to orbit around the object.
	public float orbitDistance = 6f;
	//the multiplier of the point orbit. Higher values slow the rotation and make the orbit last longer.
	public float pointMultiplier = 1;
	//the 'point' particle. This isn't the orbiter object, but some of the particle
	public GameObject pointEffect;
	//the color applied to the point effect. that change how the point effect look.
	public Color effectColor;
	//this is the orbiter object. the orbiter "walk" around the object, defining the orbit.
	protected GameObject orbiter;
	//a rotation counter. When it reaches the orbit time, the orbit stops.
	protected float counter;	
	
	//This function prepare the orbiter object, creating it and positioning it to apropriate place.
	public GameObject PrepareOrbiter(){
		ToOrbit = gameObject;
		GameObject orbiter = new GameObject("Orbiter");
			orbiter.transform.parent = transform;
			// The orbiter starts orbitDistance units in front of this object along world z.
			orbiter.transform.position = new Vector3 (ToOrbit.transform.position.x, ToOrbit.transform.position.y, ToOrbit.transform.position.z+orbitDistance);
		return orbiter;
	}
	
	// Use this for initialization
	void Start () {
		//the orbit starts one second after the orbiter is prepared.
		orbiter = PrepareOrbiter();
		// The orbit starts one second after Start, through Invoke.
		Invoke("StartOrbit",1f);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//this processes the entire rotation around the object, with point added and verifying completition of rotation
	public void OrbitAround(){
		// The rate is 324/pointMultiplier degrees per second over 1.1*pointMultiplier seconds, so
		// one run covers about 356 degrees, close to a full circle, for any multiplier; e.g. 2
		// gives 162 deg/s for 2.2 s.
		orbiter.transform.RotateAround(ToOrbit.transform.position, Vector3.up,324/pointMultiplier*Time.deltaTime);
		counter+=Time.deltaTime;
		LeaveAPoint();
		
		// Stops the repeat once the elapsed time reaches 1.1 times pointMultiplier.
		if(counter>=1.1f*pointMultiplier){
			CancelInvoke("OrbitAround");
			orbiter.hideFlags = HideFlags.HideInHierarchy;
		}
	}
	
	public void StartOrbit(){
		// Repeats roughly 30 times per second, while the angle step uses the frame's deltaTime.
		InvokeRepeating("OrbitAround",0,0.033f);
	}
	
	
		public void LeaveAPoint(){
			GameObject star = (GameObject)Instantiate(pointEffect,orbiter.transform.position,transform.rotation);
			// A pointEffect without a ParticleSystem leaves GetComponent null; the catch swallows
			// that and the point is kept uncoloured.
			try{
				ParticleSystem particle = star.GetComponent<ParticleSystem>();
				particle.startColor = effectColor;
				// Each point lives as long as the whole orbit, 1.1 times pointMultiplier seconds,
				// so the trail lasts until the circle closes.
				particle.startLifetime = 1*(pointMultiplier*1.1f);
			}catch{}
			star.transform.parent = transform;
			star.name="tracePoint";
			star.hideFlags = HideFlags.HideInHierarchy;
		}
}
