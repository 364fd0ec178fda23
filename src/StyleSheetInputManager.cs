/*
 * Turns mouse, touch, vertical-axis and scroll-wheel input into per-frame drag and zoom values,
 * reached through a lazily found singleton. Update runs a fixed series of branches, and later
 * branches overwrite the shared position, drag, spread and dragging fields. Callers then read
 * those fields through the getters. Drag and spread are scaled to a 1280-pixel-wide reference
 * screen, but the wheel value is not.
 */
using UnityEngine;

public class StyleSheetInputManager : MonoBehaviour {
	 
    private static StyleSheetInputManager instance;
   
    /// <summary>
    /// (-1,-1) marks that no earlier position exists, so the next drag frame reports zero instead
    /// of jumping from a stale point.
    /// </summary>
    private Vector2 mousePosition;	
	private Vector2 mouseDrag;
	
	private float pinchDistance;
	private float spread;
	private float wheelSpread;

    private bool dragging;

    private float wheelSensitivity = 500f;

    /// <summary>
    /// Touch count from the previous Update, which lets the two-touch branch detect the first pinch
    /// frame.
    /// </summary>
    float touchCount;

    private bool spreadIsThroughSW;

    /// <summary>
    /// Seconds left during which GetDrag returns zero unless panning. It is set to 0.2 on every
    /// pinch or pan frame and counted down each Update.
    /// </summary>
    private float ignoreRotationFor =  -1;
	  
    public static StyleSheetInputManager Instance {
		get {
			if (instance != null) {
				return instance;
			}
						
			// Falls back to the object named InputManager. If that object or its component is
			// missing, null is returned and the search repeats on the next access.
			GameObject o = GameObject.Find("InputManager");
			
			if (o != null) {
				
				StyleSheetInputManager smm = o.GetComponent<StyleSheetInputManager>();
				
				if (smm != null) {
					instance = smm;			
				}
			}
			
			return instance;
		}
	}
    float zoomSensibility = 4;
    public void SetZoomSensitivity(float set)
    {
        zoomSensibility = set;
    }

	void Update() {
        
		// With no input of any kind, every value is reset and the position returns to the
		// sentinel.
		if (Input.touchCount == 0 && !Input.GetMouseButton (0) && !Input.GetMouseButton(1) && Input.GetAxis("Vertical") == 0 && Input.GetAxis ("Mouse ScrollWheel") == 0) {
			mousePosition = new Vector2(-1,-1);
			mouseDrag = Vector2.zero;			
			spread = 0;
			dragging = false;
			wheelSpread = 0;
			touchCount = Input.touchCount;
			return;
		}

		if (Input.touchCount == 1 || ( Input.GetMouseButton(0) && Input.touchCount == 0 ) ) {
			
			if (mousePosition.x == -1 && mousePosition.y == -1) {
				mouseDrag = Vector2.zero;
			} else {
				mouseDrag = (Vector2)Input.mousePosition - mousePosition;
			}
			
			mousePosition = (Vector2)Input.mousePosition;
			spread = 0;
			dragging = false;
		}
		
		if (Input.touchCount == 2) {

			float mag = Vector2.Distance( Input.GetTouch(0).position, Input.GetTouch(1).position);
				       			         				
			mousePosition = (Vector2)Input.mousePosition;
			mouseDrag = Vector2.zero;			
			spread    = mag - pinchDistance;
            spreadIsThroughSW = false;
            pinchDistance = mag;
			dragging = false;

            // On the first two-touch frame, pinchDistance still holds an old distance, so the
            // difference is discarded.
            if (touchCount != 2)
            {
                spread = 0;
            }

            ignoreRotationFor = 0.2f;
		}

        if(Input.GetAxis("Vertical") != 0)
        {
            mousePosition = (Vector2)Input.mousePosition;
            mouseDrag = Vector2.zero;
            // This branch runs after the pinch branch, so a vertical-axis value replaces pinch
            // spread in the same frame.
            spread = Input.GetAxis("Vertical") * zoomSensibility;
            spreadIsThroughSW = true;
            dragging = false;
        }


        if (Input.touchCount == 3 || ( Input.GetMouseButton(1) && Input.touchCount == 0 ) ) {
			
			if (mousePosition.x == -1 && mousePosition.y == -1) {
				mouseDrag = Vector2.zero;
			} else {
				mouseDrag = (Vector2)Input.mousePosition - mousePosition;
			}
			
			mousePosition = (Vector2)Input.mousePosition;
			
			// The first pan frame reports no drag, because the stored position may come from a
			// one-finger drag or from the sentinel.
			if (!dragging) {
				mouseDrag = Vector2.zero;
			}
						
			spread = 0;
			dragging = true;

            ignoreRotationFor = 0.2f;
		}

        wheelSpread = 0;
        if(Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            // Not rescaled by screen width; for example, a wheel axis of 0.1 yields 50.
            wheelSpread = Input.GetAxis("Mouse ScrollWheel") * wheelSensitivity;
            spreadIsThroughSW = false;
        }


        if(ignoreRotationFor >= 0)
        {
            ignoreRotationFor -= Time.deltaTime;
        }

        touchCount = Input.touchCount;
	}
	
	public Vector2 GetDrag() {		

        if(ignoreRotationFor > 0f && !dragging)
        {
            return Vector2.zero;
        }

		// A 30-pixel drag on a 1920-pixel-wide screen returns 20.
		return mouseDrag * 1280 / Screen.width;
	}

    public bool IsDragging()
    {
        return dragging;
    }


    public float GetSpread() {
		
        // A nonzero wheel value overrides pinch or key spread in the frame the wheel turns.
        if(wheelSpread != 0)
        {
            return wheelSpread;
        }
        else
        {
            return spread * 1280 / Screen.width;
        }
	}

    public bool SpreadIsThroughSW()
    {
        return spreadIsThroughSW;
    }
}
