/*
 * Holds three groups of ear objects and activates or deactivates any given group as a whole
 * through ShowEar and HideEar.
 */
using UnityEngine;

public class EarControl : MonoBehaviour 
{
	public GameObject[] leftEar;
	public GameObject[] rightEar;
	public GameObject[] middleEar;

	public SelectableObject[] middleEarObjects;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		
	}

	public void HideEar(GameObject[] ear) 
	{
		foreach(var e in ear)
			e.SetActive (false);
	}

	public void ShowEar(GameObject[] ear) 
	{
		foreach(var e in ear)
			e.SetActive (true);
	}
}
