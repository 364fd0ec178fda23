using UnityEngine;

//NGUI dependencies
//		UIAnchor
//		UISlider

[ExecuteInEditMode]
public class UISliderController : MonoBehaviour {
//Inspector Vars
	//Background GameObject for Slider
	public GameObject background;
	
	//Foreground GameObject for Slider
	public GameObject foreground;
	
	//Thumb GameObject for Slider
	public GameObject thumb;

	//Cosmetic Background
	public GameObject cosmeticBackground;
	
	//Relative Size
	private Vector2 lastSize = Vector2.zero;
	public Vector2 relativeSize = Vector2.zero;
	
	//Collider Y Extra Size multiplier
	public float boxColliderYMultiplier = 3.0f;

	//Relative Pos
	private Vector2 lastPos = Vector2.zero;
	public Vector2 relativePos = Vector2.zero;

	//Thumb Height
	private float lastThumb = 0.0f;
	public float thumbRelativeHeight = 2.5f;
	
	//Private Vars
	//Variables to monitor screen
	private int screenWidth = Screen.width;
	private int screenHeight = Screen.height;
	
	//Refers to the 'Ideal Ratio'
	private float idealRatio =  1.7021277f;

	public Vector2 cosmeticBackgroundSize = new Vector2(1.1f, 2.0f);
	
//Methods
	void Update () {
		//Auto-Assign
		if (background == null) {
			// This runs only while background is unassigned. It includes inactive children and
			// fills each still-null field with a child of matching name.
			Transform[] childTransforms = gameObject.GetComponentsInChildren<Transform>(true);
			foreach (Transform childTransform in childTransforms) {
				if (background == null && childTransform.gameObject.name == "Background") {
					background = childTransform.gameObject;
				}
				
				if (foreground == null && childTransform.gameObject.name == "Foreground") {
					foreground = childTransform.gameObject;
				}
				
				if (thumb == null && childTransform.gameObject.name == "Thumb") {
					thumb = childTransform.gameObject;
				}

				if (cosmeticBackground == null && childTransform.gameObject.name == "CosmeticBackground") {
					cosmeticBackground = childTransform.gameObject;
				}
			}
		}

		//Recalculate Size
		if (lastThumb != thumbRelativeHeight) {
			lastThumb = thumbRelativeHeight;
			RecalculateSize();
		}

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
	}
	
	private void RecalculateSize() {
		//Calculate Ratio
		float pixelsRatio = (relativeSize.x/relativeSize.y)*idealRatio;
		
		//Calculate pixels that should be set for X
		float xPixels = relativeSize.x*Screen.width;	
		//Calculate pixels for Y to keep the 'Ideal Ratio'
		float yPixels = xPixels/pixelsRatio;
		
		//Set scales
		background.transform.localScale = new Vector3(xPixels, yPixels, 1);
		// Foreground width follows the current value, so 0.5 gives half the bar.
		foreground.transform.localScale = new Vector3(xPixels*gameObject.GetComponent<UISlider>().sliderValue, yPixels, 1);
		// The thumb is square, about 56 px for 22.6 px times 2.5.
		thumb.transform.localScale = new Vector3(yPixels*thumbRelativeHeight, yPixels*thumbRelativeHeight, 1);
		cosmeticBackground.transform.localScale = new Vector3(cosmeticBackgroundSize.x*xPixels, cosmeticBackgroundSize.y*yPixels, 1);
		// The offset is half the extra width, so 1.1 on 384 px gives -19.2.
		cosmeticBackground.transform.localPosition = new Vector3((1.0f-cosmeticBackgroundSize.x)*xPixels*0.5f, 0, 0.0f);
		
		//Set Box Collider
		gameObject.GetComponent<BoxCollider>().center = new Vector3((xPixels/2.0f), 0, -0.75f);
		// The collider spans the bar's width but boxColliderYMultiplier times its height, so
		// touches slightly off the bar still register.
		gameObject.GetComponent<BoxCollider>().size = new Vector3((xPixels), (yPixels*boxColliderYMultiplier), 0);
		
		gameObject.GetComponent<UISlider>().fullSize = new Vector2(xPixels, yPixels);
		// The slider redraws at once with the new fullSize.
		gameObject.GetComponent<UISlider>().ForceUpdate();	
	}
	
	private void RecalculatePos () {
		UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
		if (anchor != null) {
			//Calculate Ratio
			float ratioX = (idealRatio)/(relativePos.y);
			
			//Calculate pixels that should be set for X
			float xPixels = Screen.width/ratioX;

			//Set UIAnchor
			anchor.relativeOffset = new Vector2(relativePos.x, (xPixels/Screen.height));
		}
	}

	/// <summary>
	/// This is called by the UISidePanel broadcast so the anchor follows the sliding parent.
	/// </summary>
	public void RepositionedByParent () {
		UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
		if (anchor != null) {
			anchor.ForceUpdate();
		}
	}
}
