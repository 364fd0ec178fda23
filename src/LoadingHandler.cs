/*
 * Shows or hides all descendant objects as a group and sets a progress bar's scale on one chosen
 * axis. Start collects the children and then applies startEnabled. Switch toggles between the two
 * states using the showing flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingHandler : MonoBehaviour {
    public enum axis { X, Y, Z };

    public Transform progressBar;
    public List<GameObject> objects = new List<GameObject>();
    public axis expansionAxis;
    public bool startEnabled = true;
    private bool showing = true;

	// Use this for initialization
	void Start () {
	    // GetComponentsInChildren without includeInactive skips children that are inactive at
	    // Start. Results are appended, so entries assigned in the inspector stay in the list and
	    // can appear twice.
	    foreach(Transform t in gameObject.GetComponentsInChildren<Transform>()) {
            if(t.gameObject != this.gameObject) {
                objects.Add(t.gameObject);
            }
        }

        if(startEnabled) {
            Show(0);
        } else {
            Hide();
        }
	}
	
    public void Switch() {
        if(showing) {
            Hide();
        } else {
            Show(0);
        }
    }

    /// <summary>
    /// perc is written directly as the local scale on the chosen axis, and the other axes are left
    /// unchanged. Start and Switch pass 0, which collapses the bar on that axis; passing 0.5 would
    /// set it to half of unit scale.
    /// </summary>
    public void Show(float perc){
        foreach(GameObject obj in objects) {
            obj.SetActive(true);
        }
        if(progressBar != null) {
            Vector3 scale = progressBar.localScale;
            switch(expansionAxis) {
                case axis.X:
                    scale.x = perc;
                    break;
                case axis.Y:
                    scale.y = perc;
                    break;
                case axis.Z:
                    scale.z = perc;
                    break;
            }
            progressBar.localScale = scale;
        }
        showing = true;
    }

    public void Hide(){
        foreach(GameObject obj in objects) {
            obj.SetActive(false);
        }
        showing = false;
    }
}
