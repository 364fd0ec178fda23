/*
 * Re-rolls the named animation's speed between minimum and maximum at random intervals of 1 to 5.5
 * seconds, without end.
 */
using UnityEngine;

public class RandomAnimationSpeed : MonoBehaviour {
	
	public string animationName;
	public float minimum=0.5f;
	public float maximum=1.5f;
		
	// Use this for initialization
	void Start () {
		
		sort();	
	}
	
	protected void sort()
	{
		gameObject.animation[animationName].speed = Random.Range(minimum, maximum);
		Invoke("sort",Random.Range(1f,5.5f));
	}
	
	
	
}
