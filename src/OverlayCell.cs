/*
 * Applies finalColor at half opacity to this object's material when it starts.
 */
using UnityEngine;

public class OverlayCell : MonoBehaviour {
	public Color finalColor;
	void Start () {
		finalColor.a = 0.5f;
		renderer.material.color = finalColor;
	}
	
	void Update () {
	
	}
}
