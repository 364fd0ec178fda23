using UnityEngine;

/// <summary>
/// Lays out the zoom slider's parts from screen-relative size and position, and links the slider
/// value to camera distance.
/// </summary>
[ExecuteInEditMode]
public class ZoomSliderController : MonoBehaviour 
{
  private CameraHover cameraHover;

  // References to children objects
  public GameObject background;
  public GameObject foreground;
  public GameObject thumb;
  public GameObject btnPlus;
  public GameObject btnMinus;

  private float lastThumb;
  private bool pressed = false; //if the user is pressing the zoom bar this frame

  /// <summary>
  ///   The precalc values for slider. 
  /// </summary>
  private Vector2 lastSize = Vector2.zero;
  private Vector2 lastPos = Vector2.zero;
  private int     screenWidth = Screen.width; 
  private int     screenHeight = Screen.height;

	// = pheight%* screeheight
  public Vector2 relativeSize = Vector2.zero;
  
  //box collider on zoomAndNavEject will be this times the actual bar width in x.
  public float boxColliderXMultiplier = 3;

  /// <summary>
  ///   Change this value to reposition the slider.
  ///   Given value is mutiplyied by screen dimensions.
  /// </summary>
  public Vector2 relativePos = Vector2.zero;

  public float thumbRelativeSize = 1.5f;
  public float btnsRelativeSize = 1.5f;

  // Extra background variables to differentiate from forground, giving a Cosmetic appeal
  public Vector2 cosmeticBackgroundSize = new Vector2(1.1f, 2);

  private float idealRatio = (40f*4f)/(47f*2f);

	void Update () 
  {
    //find references every update, if there is none.
    if( background == null || foreground== null || cameraHover == null || thumb == null || btnPlus == null || btnMinus == null)
    {
      //find reference for camera hover
      cameraHover = Camera.main.gameObject.GetComponent<CameraHover>();
      //find references for all childrenObjects
      Transform[] transforms = 
        gameObject.GetComponentsInChildren<Transform> ( true );
      foreach (Transform t in transforms) 
      {
        if( t.gameObject.name == "Background" )
          background = t.gameObject;
        if( t.gameObject.name == "Foreground" )
          foreground = t.gameObject;
        if( t.gameObject.name == "Thumb" )
          thumb = t.gameObject;
        if( t.gameObject.name == "PlusSign" )
          btnPlus = t.gameObject;
        if( t.gameObject.name == "MinusSign" )
          btnMinus = t.gameObject;
      }
    }

    /// Slider need to be updated at beginning...
    if ( lastThumb != thumbRelativeSize )
    {
      lastThumb = thumbRelativeSize;
      RecalculateSize();
    }
    // Size is recalculated when inputs or screen size change, not every frame.
    if ( relativeSize != lastSize )
    {
      lastSize = relativeSize;
      RecalculateSize();
    }
    
    /// Position know to be updated manually
    if ( relativePos != lastPos )
    {
      lastPos = relativePos;
      RecalculatePos();
    }

    /// Change happens if screen orientation got
    if ( screenHeight != Screen.height || screenWidth != Screen.width )
    {
      screenHeight = Screen.height;
      screenWidth = Screen.width;
      RecalculateSize();
      RecalculatePos();
    }


    //if not being pressed / dragged, update the slider thumb acording to distance..
    if( (!thumb.GetComponent<LockCameraWhenDragged>().IsPressed()) && !pressed )
    {
      // Slider value 1 means closest: distance at minDist gives 1, at maxDist gives 0.
      gameObject.GetComponent<UISlider>().sliderValue = (cameraHover.maxDist - cameraHover.distance) / (cameraHover.maxDist - cameraHover.minDist);      
    }
    //if is being pressed/dragged, change the distance.
    else
    {
      // While held, the inverse mapping drives distance; a value of 0.25 gives minDist + 0.75 of
      // the range.
      cameraHover.UpdateDistance(cameraHover.minDist + (cameraHover.maxDist - cameraHover.minDist) * (1f - gameObject.GetComponent<UISlider>().sliderValue));
    }
	}

  private void RecalculateSize()
  {
    // Width follows height times the relative aspect scaled by idealRatio, about 1.70;
    // relativeSize (0.02, 0.4) on a 1000 high screen gives height 400 and width about 34.
    float ratio = relativeSize.x/relativeSize.y * idealRatio;

    float height = relativeSize.y * UnityEngine.Screen.height;
    float width = height * ratio;

    background.transform.localScale = new Vector3(width, height, 1);
    // Foreground height follows the current slider value.
    foreground.transform.localScale = new Vector3(width, height * gameObject.GetComponent<UISlider>().sliderValue, 1);
    thumb.transform.localScale = new Vector3(width * thumbRelativeSize, width * thumbRelativeSize, 1);
    btnPlus.transform.localScale = new Vector3(width * btnsRelativeSize, width * btnsRelativeSize, 1);
    btnMinus.transform.localScale = new Vector3(width * btnsRelativeSize, width * btnsRelativeSize, 1);
    
    // Hardcoded positioning of elements
    // Second: position fix
    gameObject.GetComponent<BoxCollider>().center = new Vector3(0, height/2, -0.75f);
    // The collider is widened by boxColliderXMultiplier so the thin bar is easier to grab.
    gameObject.GetComponent<BoxCollider>().size = new Vector3(width * boxColliderXMultiplier, height, 0);

    gameObject.GetComponent<UISlider>().fullSize = new Vector2(width, height);

    /// Resize - set USlider value
    gameObject.GetComponent<UISlider>().ForceUpdate();
  }
  
  /// <summary>
  ///   Recalculates the position.
  /// </summary>
  private void RecalculatePos()
  {
    /// Reposition
    UIAnchor uiAnchor = gameObject.GetComponent<UIAnchor>();
    if (uiAnchor != null)
      uiAnchor.relativeOffset = 
        new Vector2(relativePos.x, relativePos.y);
  }

  //callback for the zoomsliderObject Button
  void OnPress(bool isDown)
  {
    // Drag state from this object combines with the thumb's own press state in Update.
    pressed = isDown;
  }
}
