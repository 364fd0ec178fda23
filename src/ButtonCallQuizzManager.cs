/*
 * Calls LoadBtn on the QuizzManager object's component on every click, whatever the button is
 * called.
 */
using UnityEngine;

public class ButtonCallQuizzManager : MonoBehaviour {

    ZenveRa.QuizzManager manager;

	// Use this for initialization
	void Start () {
        manager = GameObject.Find("QuizzManager").GetComponent<ZenveRa.QuizzManager>();
	}
	
	void OnClick () {
        manager.LoadBtn();
	}
}
