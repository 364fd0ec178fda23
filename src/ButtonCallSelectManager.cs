/*
 * Start and OnClick are empty, so clicking this object does nothing.
 */
using UnityEngine;

public class ButtonCallSelectManager : MonoBehaviour {

	void Start () {
	
	}

	void OnClick () {
	   
	}
}
