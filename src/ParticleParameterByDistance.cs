/*
 * Each frame, passes the distance from this object to toCompare to every ParticleParameter, after
 * Start lets each one record its original value from the particle system.
 */
using UnityEngine;

public class ParticleParameterByDistance : MonoBehaviour {
	
	public GameObject toCompare;
	public ParticleParameter[] parameters;
	
	[Range (0,12)]
	protected ParticleSystem part;
	
	protected float distance;
	
	// Use this for initialization
	void Start () {
		// Uses this object's ParticleSystem, else one found among its children.
		if(GetComponent<ParticleSystem>())
		{
			part=GetComponent<ParticleSystem>();
		}else{
			part=GetComponentInChildren<ParticleSystem>();
		}
		
		foreach(ParticleParameter param in parameters)
		{
			param.SetOriginalValue(part);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		distance=Vector3.Distance(transform.position,toCompare.transform.position);
		
		if(distance<0)
		{
			distance=-distance;
		}
		
		foreach(ParticleParameter param in parameters)
		{
			param.ChangeValue(part,distance);
		}
	}
}
