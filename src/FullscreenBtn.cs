using UnityEngine;

/// <summary>
/// Toggles between full screen and windowed by hiding or showing both bars and both content areas
/// together.
/// </summary>
public class FullScreenBtn : MonoBehaviour
{
  public Color goToFullColor = Color.blue; // Setup button color in Full Screen
  public Color backFromFullColor = Color.red; // Setup button color in Step mode

  public enum Type { None, BottomBar, TopBar, ContentArea, RightContentArea };

  // these refs are automatically done by the ReferenceManager
  private UIDragToHideBar topBar;
  private UIDragToHideBar bottomBar;
  private UIPlaceHTMLRendererArea contentArea;
  private UIPlaceHTMLRendererArea rightContentArea;
  private RightSideHtmlsManager rightSideManager;
  
  private UISprite mySprite;
  private UIWidget myWidget;
  // Anchoring!
  private UIAnchor myAnchor;
  private float origX;

  void Start () 
  {
    bottomBar = ReferenceManager.GetReference("BackgroundBaseBottomBar").GetComponent<UIDragToHideBar>();
    topBar = ReferenceManager.GetReference("BackgroundBaseTopBar").GetComponent<UIDragToHideBar>();
    contentArea = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
    rightContentArea = ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
    rightSideManager = HtmlManager.Instance.gameObject.GetComponent<RightSideHtmlsManager>();
    mySprite = gameObject.GetComponent<UISprite>();
    myWidget = gameObject.GetComponent<UIWidget>();
    myAnchor = gameObject.GetComponent<UIAnchor>();
    origX = myAnchor.relativeOffset.x;
    myAnchor.SetUseForcedUpdate(true);
  }

	void LateUpdate () 
  {
    // Moves the button left by however much of the screen the right content area covers, relative
    // to its starting offset.
    myAnchor.relativeOffset = new Vector2( origX - rightContentArea.GetHtmlShowingPercentage() , myAnchor.relativeOffset.y );
    myAnchor.ForceUpdate();

    // Any one visible panel means we are not full screen, so the button offers to go full screen.
    if( bottomBar.IsShowing() || topBar.IsShowing() || contentArea.IsShowingHtml() || rightContentArea.IsShowingHtml() )
    {
      mySprite.spriteName = "GoFullScreen";
      myWidget.color = goToFullColor;
    }
    else
    {
      mySprite.spriteName = "BackFullScreen";
      myWidget.color = backFromFullColor;
    }
	}

  public void OnClick()
  {
    // The sprite name doubles as the full screen state, so it must match the names set in
    // LateUpdate.
    if( mySprite.spriteName == "BackFullScreen" )
    {
      // Drag amounts of 300 are used to push each bar fully open or shut.
      topBar.OnDrag(new Vector2(0, -300));
      bottomBar.OnDrag(new Vector2(0, 300));
      contentArea.ShowHtml();
      // If content area shows below rightCondArea and hides it, do not show rightContentArea
      // so tha the right content area wont be shown beneath the content area
      // rightContentArea is transparent to direct application, so if the right content area is
      // shown beneath content area, and content area shows step, its buttons and the text of the step
      // will be shown under the right html area , and we cannot press it.
      // TL;DR this solves the problem of the right html area being shown below the content area.
      if(!rightSideManager.IsShowingControls())
        rightContentArea.ShowHtml();
      AnalyticsManager.OnUseTool( AnalyticsManager.ToolType.Windowed );
    }
    else
    {
      // Only panels that are showing are closed, so nothing is toggled in the wrong direction.
      if( bottomBar.IsShowing() )
        bottomBar.OnDrag(new Vector2(0, -300));
      if( topBar.IsShowing() )
        topBar.OnDrag(new Vector2(0, 300));
      if( contentArea.IsShowingHtml() )
        contentArea.HideHtml();
      if( rightContentArea.IsShowingHtml() )
        rightContentArea.HideHtml();
      AnalyticsManager.OnUseTool( AnalyticsManager.ToolType.FullScreen );
    }
  }

  /// <summary>
  /// With an ignore value, reports whether every panel except that one is hidden; any failure while
  /// checking is treated as not full screen.
  /// </summary>
  public bool IsFullScreen(FullScreenBtn.Type ignore = Type.None)
  {
    if (ignore == Type.None)
    {
      try
      {
        // Without an ignore value the answer comes from the sprite, so it lags until the next
        // LateUpdate.
        return ( mySprite.spriteName == "BackFullScreen" );
      } 
      catch
      {
        Debug.LogError( "Could not find full screen button..." );
      }
    }
    else
    {
      try
      {
        switch (ignore)
        {
        case Type.BottomBar:
          if( ! topBar.IsShowing() &&  
            ! contentArea.IsShowingHtml() &&  
            ! rightContentArea.IsShowingHtml() )
          {
            return true;
          }
          break;
        case Type.TopBar:
          if( ! bottomBar.IsShowing() &&  
            ! contentArea.IsShowingHtml()  &&   
            ! rightContentArea.IsShowingHtml())
          {
            return true;
          }
          break;
        case Type.ContentArea:
          if( ! bottomBar.IsShowing() &&  
            ! topBar.IsShowing()  &&
            ! rightContentArea.IsShowingHtml())
          {
            return true;
          }
          break;
         case Type.RightContentArea:
          if( ! bottomBar.IsShowing() &&  
            ! topBar.IsShowing()  &&
            ! contentArea.IsShowingHtml())
          {
            return true;
          }
          break;
          default:
            return false;
        }
      }
      catch
      {
      }
    }
    return false;
  }
}
