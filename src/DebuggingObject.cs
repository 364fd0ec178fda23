/*
 * Per-object debug helper. While the mouse is over this object, it asks its DebugManager to place
 * the indicators on the object and on its SelectableObject's center. It also shows a box with that
 * component's camera settings beside it on screen. DebugManager adds this component and sends
 * SetManager right away, which must happen before the first mouse-over.
 */
using UnityEngine;

public class DebuggingObject : MonoBehaviour {

        protected bool showLabel;
        protected bool canDebug = true;
        protected SelectableObject self;
        protected Transform pivot;
        protected Transform centerPivot;
        protected DebugManager manager;
        protected Vector3 labelPos;
        protected GameObject mainCamera;

        protected float timer;
        protected GUIStyle DebugStyle;


        void Start()
        {
            BasicSetup();
            ConfigStyle();
            
        }
        void Update()
       {
            // WorldToScreenPoint measures y from the bottom of the screen; OnGUI flips it with
            // Screen.height.
            labelPos = mainCamera.camera.WorldToScreenPoint(transform.position);
            AutoHide();
       }

        /// <summary>
        /// Detects that the mouse is over the object and displays its indicator
        /// </summary>
        void OnMouseOver()
        {
           manager.SetindicatorsPosition(pivot, centerPivot);
           showLabel = true;
           // Mouse-over repeats each frame while hovered, so the label stays up and disappears
           // about 0.1 s after the cursor leaves (roughly six frames at 60 fps).
           timer = .1f;
        }
        /// <summary>
        /// Method that takes care of disabling the debugging label after a while
        /// </summary>
        public void AutoHide()
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else if (timer <= 0 && showLabel)
            {
                showLabel = false;
            }
        }

        /// <summary>
        /// References all components needed for successful script execution
        /// </summary>
        protected void BasicSetup()
        {
            // Any exception in these lookups sets canDebug to false; fields assigned before the
            // failing call keep their values.
            try
            {
                self = GetComponent<SelectableObject>();
                pivot = transform;
                centerPivot = self.GetCenter();
                mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            }
            catch
            {
                canDebug = false;
            }
        }
        public void SetManager(DebugManager m)
        {
            manager = m;
        }

        void OnGUI()
        {
            
            if (showLabel)
            {
                // The box's top-left corner sits at the object's screen position, and the box is
                // one eighth of the screen wide.
                GUI.Box(new Rect(labelPos.x, Screen.height - labelPos.y, Screen.width / 8, Screen.height),
                    " Game Object:" + name 
                    + "\r\n"
                    + " Camera Distances:" + "\r\n min=" + self.minObservationDistance
                                           + "\r\n max=" + self.maxObservationDistance
                                           + "\r\n Ideal=" + self.idealObservationDistance
                    +"\r\n Locking camera:"+ self.shouldLimitCameraRotation
                    +"" ,
                    
                    DebugStyle);
            }
        }
        protected void ConfigStyle()
        {
            DebugStyle = new GUIStyle();
            DebugStyle.normal.background = Resources.Load("images/DebugBorder") as Texture2D;
        }
  }
