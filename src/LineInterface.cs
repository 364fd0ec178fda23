/*
 * Lets other code flash this object through its ColorFade and switch its collider on or off, so
 * the object can be made clickable or not.
 */
using UnityEngine;

public class LineInterface : MonoBehaviour {
    public ColorFade blinker;

    public LineInterface(){
	}

	// Use this for initialization
	void Start () {
	    // Falls back to a ColorFade on the same object when none was assigned; Blink then does
	    // nothing if neither exists.
	    if(blinker == null){
	        blinker = GetComponent<ColorFade>();
	    }
	}

    public void Blink() {
        if(blinker != null) {
            blinker.Play();
        }
    }

    public void EnableInterface() {
        if(collider != null) {
            collider.enabled = true;
        }
    }

    public void DisableInterface() {
        if(collider != null) {
            collider.enabled = false;
        }   
    }
}
