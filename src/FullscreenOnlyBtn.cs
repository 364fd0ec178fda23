/*
 * Shows this button only while the bottom bar is hidden. While shown, it is hidden again in
 * Annotation mode, and its anchor is shifted when the user wants the controller.
 */
using UnityEngine;

public class FullscreenOnlyBtn : MonoBehaviour 
{
  // these refs are automatically done by the ReferenceManager
  private UIDragToHideBar bottomBar;

  private UIWidget myWidget;
  private BoxCollider myCollider;

  // Anchoring!
  private UIAnchor myAnchor;
  private Vector2 positionOrig;
  private Vector2 positionDeslocated;

  /// <summary>
  /// Tracks the bottom-bar state so the alpha and collider switch once per change rather than every
  /// frame.
  /// </summary>
  private bool isFull = false;

  void Start () 
  {
    myWidget = gameObject.GetComponent<UIWidget>();
    bottomBar = ReferenceManager.GetReference("BackgroundBaseBottomBar").GetComponent<UIDragToHideBar>();
    myCollider = gameObject.GetComponent<BoxCollider>();
    myAnchor = gameObject.GetComponent<UIAnchor>();
    positionOrig = myAnchor.relativeOffset;
    // The shifted position is 1.65 to the left of the original in anchor offset units, so an
    // original x of 0.5 gives -1.15.
    positionDeslocated = new Vector2(positionOrig.x - 1.65f, positionOrig.y);
  }

  void Update () {
    if( bottomBar.IsShowing() == false && !isFull )
    {
      isFull = true;
      Color temp = myWidget.color;
      temp.a = 1f;
      myWidget.color = temp;
      if( myCollider != null )
        myCollider.enabled = true;
    }
    else if( bottomBar.IsShowing() == true && isFull )
    {
      isFull = false;
      Color temp = myWidget.color;
      temp.a = 0;
      myWidget.color = temp;
      if( myCollider != null )
        myCollider.enabled = false;
    }

    // While full, these per-frame checks override the alpha and collider set above, so Annotation
    // mode keeps the button invisible and unclickable.
    if(isFull)
    {
      if(ModeManager.Instance.GetMode() == ModeManager.Mode.Annotation)
      {
        Color temp = myWidget.color;
        temp.a = 0f;
        myWidget.color = temp;
        if( myCollider != null )
          myCollider.enabled = false;
      }
      else
      {
        Color temp = myWidget.color;
        temp.a = 1f;
        myWidget.color = temp;
        if( myCollider != null )
          myCollider.enabled = true;

        if(ModeManager.Instance.UserWantsController())
        {
          // Moves the button aside while the controller is wanted.
          myAnchor.relativeOffset = positionDeslocated;
        }
        else
        {
          myAnchor.relativeOffset = positionOrig;
        }
      }
    }
  }
}
