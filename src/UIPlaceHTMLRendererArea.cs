/*
 * Sizes a left or right HTML side panel between the top and bottom background bars and keeps its
 * drag handle on the panel's inner edge. Panel width is a screen fraction changed by dragging or
 * by short linear tweens. Each side has a reference to the other, and when their combined width
 * passes 0.85 the other side is pushed back. Only the left side resizes the main camera's viewport
 * to fit between both panels. Content stays locked shut until UnlockHtmlContent runs; the right
 * side unlocks itself in Start.
 */
using UnityEngine;
using PowerUI;

[ExecuteInEditMode]
public class UIPlaceHTMLRendererArea : MonoBehaviour {
	
	int screenWidth = Screen.width, screenHeight = Screen.height;
	float idealRatio = 1.7021277f;
	
	private float lastXSize;
	public float top = 0;
	public float margins = 0;

	private float relativeSizeX = 0;

	/// <summary>
	/// Remaining seconds of the open/close tween; -1 means idle.
	/// </summary>
	private float rapidTween = -1;
	private float totalRapidTweenTime = 0.1f;
	private float rapidTweenTarget = 0.01f;
	private float rapidTweenOrigin = 0.01f;

	GameObject dragHandle;
	UIPositionElement topBar, bottomBar;

	private float lastTop = 0;
	private float lastMargin = 0;

	public bool rightSideBar = false;

	private UIPlaceHTMLRendererArea otherSide;

	bool lockContentShut = true;

	float lastShowAmount = -1;

	// Use this for initialization
	void Start () {
        // Without the drag handle reference, setup stops here and topBar stays null, so Update
        // does nothing.
        if (!ReferenceManager.Has("HtmlDragHandle"))
        {
            return;
        }
        if (!rightSideBar){
			dragHandle = ReferenceManager.GetReference("HtmlDragHandle");
			otherSide = ReferenceManager.GetReference ("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		}else{
			dragHandle = ReferenceManager.GetReference("RightDragHandle");
			otherSide = ReferenceManager.GetReference ("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		}
		bottomBar = ReferenceManager.GetReference("BackgroundBaseBottomBar").GetComponent<UIPositionElement>();
		topBar = ReferenceManager.GetReference("BackgroundBaseTopBar").GetComponent<UIPositionElement>();
		
		top = topBar.relativeSize.y - topBar.relativePos.y - 0.001f;
		float bot = bottomBar.relativePos.y + bottomBar.relativeSize.y;
		margins = top+bot;
		if(rightSideBar){
			UnlockHtmlContent();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(topBar == null){
			return;
		}
		top = topBar.relativeSize.y - topBar.relativePos.y - 0.001f;
		float bot = bottomBar.relativePos.y + bottomBar.relativeSize.y;
		margins = top+bot;
		// Re-places the panel whenever the width or the bar geometry has changed since the last
		// placement.
		if(lastXSize != relativeSizeX || lastTop != top || lastMargin != margins){
			lastXSize = relativeSizeX;
			lastMargin = margins;
			lastTop = top;
			PlaceHTMLPanel();
			
		}
		if(screenHeight != Screen.height || screenWidth != Screen.width){
			screenHeight = Screen.height;
			screenWidth = Screen.width;
			PlaceHTMLPanel();
		}

		// A linear tween over 0.1 s: with 0.05 s left, the width is halfway between origin and
		// target. The final value is placed on the next Update, when the width check sees the
		// change.
		if(rapidTween > 0){
			rapidTween -= Time.deltaTime;
			if(rapidTween <= 0){
				rapidTween = -1;
				relativeSizeX = rapidTweenTarget;
			}else{
				relativeSizeX = rapidTweenOrigin + (rapidTweenTarget - rapidTweenOrigin) * (1-(rapidTween/totalRapidTweenTime));
				PlaceHTMLPanel();
			}
		}

		if(!rightSideBar){
			// With a left width of 0.25 and a right width of 0.2, the camera starts at x=0.25 and
			// is 0.55 wide.
			Camera.main.rect = new Rect(relativeSizeX, Camera.main.rect.y, 1 - relativeSizeX - otherSide.GetHtmlShowingPercentage(), Camera.main.rect.height);
		}
	}

	/// <summary>
	/// The height works out as Screen.width*margins/idealRatio, independent of the width. For a
	/// 1920x1080 screen with margins 0.2, that is about 226 px, so the stretch height is about
	/// 1-0.209. A zero width is computed as 0.1 to avoid 0/0.
	/// </summary>
	public void PlaceHTMLPanel(){
		UIAnchor anchor = this.gameObject.GetComponent<UIAnchor>();
		if(anchor != null){
			float pcontainer = idealRatio/top;
			float newPosWNeg = Screen.width/pcontainer;
			anchor.relativeOffset = new Vector2(0, -newPosWNeg/Screen.height);
		}
		UIStretch stretch = this.gameObject.GetComponent<UIStretch>();
		if(stretch != null){
			float pcontainer = (relativeSizeX/(margins))*idealRatio;
			float actualWidth = relativeSizeX*Screen.width;
			if(relativeSizeX.Equals(0)){
				pcontainer = ((0.1f)/(margins))*idealRatio;
				actualWidth = 0.1f*Screen.width;
			}
			float newHeight = actualWidth/pcontainer;
			float newScale = newHeight/Screen.height;
			stretch.relativeSize = new Vector2(relativeSizeX, 1 - newScale);
		}
		// The handle takes the panel's height and sits 0.001 inside its inner edge, mirrored for
		// the right side.
		dragHandle.GetComponent<UIStretch>().relativeSize = new Vector2(dragHandle.GetComponent<UIStretch>().relativeSize.x, stretch.relativeSize.y);
		if(!rightSideBar)
			dragHandle.GetComponent<UIAnchor>().relativeOffset = new Vector2(anchor.relativeOffset.x + stretch.relativeSize.x - 0.001f, anchor.relativeOffset.y);
		else
			dragHandle.GetComponent<UIAnchor>().relativeOffset = new Vector2(anchor.relativeOffset.x - stretch.relativeSize.x + 0.001f, anchor.relativeOffset.y);
		dragHandle.GetComponent<UIAnchor>().ForceUpdate();
		if(relativeSizeX + otherSide.GetHtmlShowingPercentage() > 0.85f){
			otherSide.PushItOut();
		}
	}

	public Rect GetScreenRenderRect(){
		UIAnchor anchor = this.gameObject.GetComponent<UIAnchor>();
		UIStretch stretch = this.gameObject.GetComponent<UIStretch>();
		if(anchor == null || stretch == null){
			return new Rect(0,0,0,0);
		}
		// The anchor offset is negative downward, so it is negated to give a pixel y position.
		float yPos = Screen.height *anchor.relativeOffset.y * -1;
		if(!rightSideBar)
			return new Rect(0, yPos, stretch.relativeSize.x * Screen.width, stretch.relativeSize.y * Screen.height);
		else
			return new Rect(Screen.width - stretch.relativeSize.x * Screen.width, yPos, stretch.relativeSize.x * Screen.width, stretch.relativeSize.y * Screen.height);
	}
	
	/// <summary>
	/// Drags are ignored during a tween or while locked. Below 5% width, further closing drags are
	/// ignored. Below 10% width, a tween snaps the panel toward 0 or 0.1 depending on drag
	/// direction, so 0.08 dragged right snaps to 0.1. The width is capped at 0.75.
	/// </summary>
	public void DragIt(float amount){
		if(rapidTween > 0 || lockContentShut){
			return;
		}
		
		if(relativeSizeX < 0.05f && amount < 0)
			return;
		
		relativeSizeX += amount/screenWidth;
		if(relativeSizeX + otherSide.GetHtmlShowingPercentage() > 0.85f){
			otherSide.PushItOut();
		}
		if(relativeSizeX < 1.0f/1000.0f){
			relativeSizeX = 0;
		}
		if(relativeSizeX < 0.1f){
			rapidTweenOrigin = relativeSizeX;
			rapidTween = totalRapidTweenTime;
			if(amount < 0){
				rapidTweenTarget = 0;
			}else{
				rapidTweenTarget = 0.1f;
			}
		}
		if(relativeSizeX > 0.75f){
			relativeSizeX = 0.75f;
		}
		
	}

	/// <summary>
	/// With the other side at 0.5 and this side at 0.4, this side shrinks to 0.35.
	/// </summary>
	public void PushItOut(){
		if(relativeSizeX + otherSide.GetHtmlShowingPercentage() > 0.85f){
			relativeSizeX = 0.85f - otherSide.GetHtmlShowingPercentage();
		}
	}

	/// <summary>
	/// Remembers the current width so the parameterless ShowHtml can restore it.
	/// </summary>
	public void HideHtml(){
		lastShowAmount = relativeSizeX;
		rapidTweenOrigin = relativeSizeX;
		rapidTween = totalRapidTweenTime;
		rapidTweenTarget = 0;
	}
	
	/// <summary>
	/// Acts only when the panel is at or below 10% width and unlocked. It reopens to the remembered
	/// width, or 0.25 if none has been recorded; a remembered width outside 0.1–0.75 also becomes
	/// 0.25.
	/// </summary>
	public void ShowHtml(){
		if(relativeSizeX > 0.1f || lockContentShut)
			return;
		if(lastShowAmount != -1){
			ShowHtml(lastShowAmount);
		}else{
			ShowHtml (0.25f);
		}
	}
	
	public void ShowHtml(float amount){
		if(lockContentShut)
			return;
		rapidTweenOrigin = relativeSizeX;
		rapidTween = totalRapidTweenTime;
		if(amount <= 0.75f && amount >= 0.1f){
			rapidTweenTarget = amount;
		}else{
			rapidTweenTarget = 0.25f;
		}
	}
	
	public float GetHtmlShowingPercentage(){
		return relativeSizeX;
	}

	public void LimitHtmlRenderArea(float limit){
		if(relativeSizeX > limit){
			rapidTweenOrigin = relativeSizeX;
			rapidTween = totalRapidTweenTime;
			rapidTweenTarget = limit;
		}
	}

	/// <summary>
	/// Uses the same 0.1 threshold that DragIt snaps to.
	/// </summary>
	public bool IsShowingHtml(){
		return relativeSizeX > 0.1f;
	}

	public void UnlockHtmlContent(){
		lockContentShut = false;
	}
}
