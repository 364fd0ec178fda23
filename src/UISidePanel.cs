using UnityEngine;
using System;

//NGUI dependencies
//UIAnchor

[ExecuteInEditMode]
public class UISidePanel : MonoBehaviour {
//Inspector Vars
	//Relative Size
	private Vector2 lastSize = Vector2.zero;
	public Vector2 relativeSize = Vector2.zero;

	//Relative Pos
	private Vector2 lastPos = Vector2.zero;
	public Vector2 relativePos = Vector2.zero;
	
//Private Vars
	//Variables to monitor screen
	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;

	//Refers to the 'Ideal Ratio'
	private float idealRatio =  1.7021277f;
	
	//Primary Position
	private Vector2 primaryPos = Vector2.zero;
	
	//Secondary Position
	public Vector2 secondaryPos = Vector2.zero;

	//Movement speed
	private float speed = 0.6f;

	//Hiding
	private bool hiding;

//Methods
	void Start () {
		// The position set before Start becomes the shown position that the panel slides back to.
		primaryPos = relativePos;
	}

	void Update () {
		//Recalculate Size
		if (relativeSize != lastSize) {
			lastSize = relativeSize;
			RecalculateSize();
		}

		//Recalculate Pos
		if (relativePos != lastPos) {
			lastPos = relativePos;
			RecalculatePos();
		}

		//Recalculate to fit screen
		if (screenHeight != Screen.height || screenWidth != Screen.width) {
			screenHeight = Screen.height;
			screenWidth = Screen.width;
			RecalculateSize();
			RecalculatePos();
		}

		//Open or Close
		if (hiding) {
			if (!relativePos.Equals(secondaryPos)) {
				// If the remaining distance is shorter than this frame's step, the panel snaps to
				// the target so it never overshoots.
				if ((secondaryPos-relativePos).magnitude < ((secondaryPos-relativePos).normalized*Time.deltaTime*speed).magnitude) {
					relativePos = secondaryPos;
				} else {
					relativePos += (secondaryPos-relativePos).normalized*Time.deltaTime*speed;
				}
			}
		} 
		if (!hiding) {
			if (!relativePos.Equals(primaryPos)) {
				if ((primaryPos-relativePos).magnitude < ((primaryPos-relativePos).normalized*Time.deltaTime*speed).magnitude) {
					relativePos = primaryPos;
				} else {
					relativePos += (primaryPos-relativePos).normalized*Time.deltaTime*speed;
				}
			}
		}
	}

	private void RecalculateSize() {
		//Get Stretch
		UIStretch stretch = gameObject.GetComponent<UIStretch>();
		
		//If exists
		if (stretch != null) {
			//Calculate Ratio
			float pixelsRatio = (relativeSize.x/relativeSize.y)*idealRatio;
			
			//Calculate pixels that should be set for X
			float xPixels = relativeSize.x*Screen.width;	
			//Calculate pixels for Y to keep the 'Ideal Ratio'
			float yPixels = xPixels/pixelsRatio;
			
			//Set UIStretch
			stretch.relativeSize = new Vector2(relativeSize.x, (yPixels/Screen.height));
		}
	}

	private void RecalculatePos () {
		UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
		if (anchor != null) {
			//Calculate Ratio
			float ratioX = (idealRatio)/(relativePos.y);
			
			//Calculate pixels that should be set for X
			float xPixels = Screen.width/ratioX;

			Vector2 vel = anchor.relativeOffset;

			//Set UIAnchor
			anchor.relativeOffset = new Vector2(relativePos.x, (xPixels/Screen.height));

			vel = anchor.relativeOffset-vel;

			//Tell main parent to update!
			transform.parent.gameObject.BroadcastMessage("RepositionedByParent");
		}
	}

	public void OnDrag (Vector2 delta) {
		//Only hide if in the right direction
		if (Vector2.Angle(secondaryPos-primaryPos, delta) < 90.0f) {
			//Hide
			hiding = true;
		} else {
			//Show
			hiding = false;
		}
	}

	public void SetHiding (bool hiding) {
		this.hiding = hiding;
	}

	public void OnClick () {
		// A click only toggles while the panel rests at one end. Clicks during a slide change
		// nothing.
		if (hiding && relativePos.Equals(secondaryPos)) {
			hiding = false;
		} if (!hiding && relativePos.Equals(primaryPos)) {
			hiding = true;
		}
	}
}
