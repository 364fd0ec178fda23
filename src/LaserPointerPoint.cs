using UnityEngine;

/// <summary>
/// Laser dot that follows the touch or mouse while the pointer base is active.
/// </summary>
public class LaserPointerPoint : MonoBehaviour 
{
  public Color mainColor = Color.red;
  LaserPointerBase myBase;
  UIWidget myWidget;
  public Camera uiCamera;

  ModeManager modeManager;
  bool wasOff = true;

  //this value will be added to the distance of the Z coordinate of the arrow.
  //this causes the laser pointer be on top of models if fingered close to them.
  //it must be negative cause the camera looks towards the negative z
  public float zOffset = -1.5f;

  void Start () 
  {
    myWidget = gameObject.GetComponent<UIWidget>();
    // The base is looked up among the parent's children, so both must share that parent.
    myBase =gameObject.transform.parent.gameObject.GetComponentInChildren<LaserPointerBase>();
    modeManager = ModeManager.Instance;
    mainColor.a = 0;
    myWidget.color = mainColor;
    if(uiCamera == null)
      uiCamera = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
  }

  void Update ()
  {
    if( ! myBase.IsActive() )
    {
      mainColor.a = 0;
      myWidget.color = mainColor;
      wasOff=true;
      return;
    }

    //calc the center of screen.
    if(wasOff)
    {
      wasOff = false;
      // On each activation the dot starts at screen centre before any touch.
      transform.position = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,0)) + Vector3.forward * zOffset;
      mainColor.a = 0.8f;
      myWidget.color = mainColor;
    }

    // Follows the mouse position even for touches, relying on it mirroring the first touch.
    if(Input.GetMouseButton(0) || Input.touchCount > 0 )
    {
      mainColor.a = 0.8f;
      myWidget.color = mainColor;
      Vector3 pos = Input.mousePosition;
      transform.position = uiCamera.ScreenToWorldPoint(pos) + Vector3.forward * zOffset;
      // Stops the camera from also reacting to the drag used to aim the dot.
      modeManager.MomentarilyIgnoreCameraInput();
    }
  }
}
