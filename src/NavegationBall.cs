/*
 * Acts as an on-screen joystick. While the ball is pressed, the knob follows the touch or mouse
 * within a ring, and its offset from the ball's centre rotates or drags the CameraHover camera
 * each frame. Start finds the knob and the two mode buttons among the parent's children, and
 * IsRotating chooses between rotating and dragging.
 */
using UnityEngine;

public class NavegationBall : MonoBehaviour 
{
  ModeManager modeManager;
  CameraHover hover;

  /* Is the knob currently pressed?*/
  bool pressed = false;

  /* The free knob that moves inside the ball*/
  GameObject knob; 

  Camera uiCamera;
  /* Buttons to set if action is drag or rotate */
  GameObject rotationBtn;
  GameObject dragBtn;

  /* Should the Y-axis of the touch be inverted when rotating */
  bool invertYAxis = false;
  float ringRadius = 200.0f;
  
  /* Joypad movement sensitivity */
  float rotateSensitivity = 2;
  float dragSensitivity = 0.08f;

  /* Action is originally a rotation */
  bool rotating = true;

	void Start () 
  {
    modeManager = ModeManager.Instance;
    hover = (CameraHover)Camera.main.GetComponent("CameraHover");
    
    // Inactive children are searched too; RotateBtn and DragBtn must be found here because the
    // IsRotating call below uses them.
    Component[] transforms = transform.parent.gameObject.GetComponentsInChildren(typeof(Transform), true);
    foreach (Transform t in transforms) 
    {
      if( t.gameObject.name == "Knob" )
      {
        knob = t.gameObject;
        // The knob's anchor is turned off so Update can place it freely, starting from the ball's
        // centre.
        t.gameObject.GetComponent<UIAnchor>().enabled = false;
        t.localPosition = transform.localPosition;
      }
      else if ( t.gameObject.name == "RotateBtn" )
        rotationBtn = t.gameObject;
      else if ( t.gameObject.name == "DragBtn" )
        dragBtn = t.gameObject;
    }

    uiCamera = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
    IsRotating( true );
	}
  

  void OnPress(bool isDown)
  {
    pressed = isDown;
    if( ! isDown )
      knob.transform.localPosition = transform.localPosition;
    else
      AnalyticsManager.OnUseTool( AnalyticsManager.ToolType.Joystick );
  }
  
  void Update () 
  {
    if( !pressed )
    {
      knob.transform.localPosition = transform.localPosition;
      return;
    }

    // The ring radius is 90% of half the smaller scale axis: a 200 by 150 ball gives 75 times 0.9,
    // or 67.5.
    ringRadius = transform.localScale.x / 2;
    if(transform.localScale.y / 2 < ringRadius)
      ringRadius = transform.localScale.y /2 ;
    ringRadius *= 0.9f;
    

    Vector2 curTouchPos = Input.mousePosition;
    // When any touch exists, the first touch is used instead of the mouse position.
    if( Input.touchCount > 0 )
      curTouchPos = Input.touches[0].position;
    
    Vector2 centerPos = uiCamera.WorldToScreenPoint( transform.position );
    Vector3 knobPosition = curTouchPos - centerPos;

    // Clamping keeps the offset's direction but limits its length, so an offset of 100 with a
    // radius of 67.5 becomes 67.5.
    if(knobPosition.magnitude > ringRadius)
      knobPosition = knobPosition.normalized * ringRadius;
    knob.transform.localPosition = transform.localPosition + knobPosition;
    
    // Stop artifacts of anotations being created 
    if( modeManager.GetMode() == ModeManager.Mode.Annotation )
      modeManager.SetMode(ModeManager.Mode.Default);

    //move
    if( ! rotating)
    {
      // The force grows with the knob's distance from the centre and with frame time, and is
      // divided by the camera's rotation sensitivity; dragging multiplies it by a further 10.
      Vector3 moveForce = knobPosition * Time.deltaTime * dragSensitivity;
      hover.DragCamera( moveForce.x * 10 * (1/hover.GetRotationSensitivity()) , moveForce.y * 10 * (1/hover.GetRotationSensitivity()) );
    }
    //rotate
    else 
    {
      Vector3 rotateForce = knobPosition * Time.deltaTime * rotateSensitivity;
      if( !invertYAxis )
        hover.RotateCamera( rotateForce.x * (1/hover.GetRotationSensitivity()) , rotateForce.y * (1/hover.GetRotationSensitivity()) );
      else
        hover.RotateCamera( rotateForce.x * (1/hover.GetRotationSensitivity()) , -rotateForce.y * (1/hover.GetRotationSensitivity()) );
    }
	}

  /* Changes action between Rotate and Move (drag) */
  public void IsRotating(bool rotation)
  {
    rotating = rotation;
    if(!rotation)
    {
      // The rotate button is shown while rotating, and the drag button while dragging.
      rotationBtn.SetActive(false);
      dragBtn.SetActive(true);
    }
    else
    {
      rotationBtn.SetActive(true);
      dragBtn.SetActive(false);
    }
  }

  public void InvertYAxis(bool invert)
  {
    invertYAxis = invert;
  }

  /* Returns true if the knob is currently pressed because of touch event */
  public bool IsPressed()
  {
    return pressed;
  }
}
