/*
 * Draws a radial IMGUI menu of RoundMenuButton entries around this object's screen position. Start
 * finds the camera, loads style textures, builds the GUIStyles, optionally puts a close button
 * first and spreads every button's direction over circunferenceArc. Clicking the object, or
 * calling OpenMenu, sets isShown and ticks AnimateDistance every 0.03 s, easing AnimatingValue
 * from 0 to 1. OnGUI rebuilds angles and positions on every GUI event, so the button radius grows
 * with AnimatingValue. CloseMenu runs the reverse ease and clears isShown at 0, which stops
 * drawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundMenuManager : MonoBehaviour
{

	[Header("Menu Options")]
	public float circunferenceArc = 360;
	/// <summary>
	/// Direction of the middle of the arc; DefineNormal rotates it by half the arc either way.
	/// </summary>
	public Vector3 defaultDirection = new Vector3(0, 1, 0);
	public bool useCloseButton = true;
	protected bool isShown = false;

	[Header("Content Config  ====================================")]
	[Space(25)]

	public List<RoundMenuButton> buttons;
	protected Vector3 anchorPoint;
	protected float initialdegOffset = 180;
	protected float idealDistance;
	protected GameObject mainCamera;

	protected float RadialCommonArc;
	protected float initialRadOffset;

	protected float AnimatingValue = 0.0f;
	protected float menuAccel = 0.05f;
	[HideInInspector]
	public bool isPointed;


	protected GUIStyle generalImages;
	protected GUIStyle buttonEnabled;
	protected GUIStyle buttonDisabled;
	protected GUIStyle buttonActive;
	protected GUIStyle buttonFocus;
	protected float centerSize = Screen.width / 12;
	protected float reduceLimit = 0.012f;
	protected Texture2D centerImage;
	protected Texture2D buttonBackgroundEnabled;
	protected Texture2D buttonBackgroundSelected;
	protected Texture2D buttonBackgroundOnFocus;
	protected Texture2D buttonBackgroundDisabled;
	protected Texture2D buttonBackgroundHover;
	protected Texture buttonClose;

	protected Rect centerImageRect;
	protected GameObject self;
	protected Vector3 buttonAnchor;

	protected GUIStyle SetButtonEnabled()
	{
		return new GUIStyle() { 
			normal = {
			background = buttonBackgroundEnabled
			},
			onNormal = {
			background = buttonBackgroundEnabled
			},
			onHover = {
			background = buttonBackgroundHover
			},
			onActive = {
			background = buttonBackgroundHover
			}
		};
	}



	protected GUIStyle SetButtonDisabled()
	{
		return new GUIStyle() { 
			normal = {
			background = buttonBackgroundDisabled
			},
			onNormal = {
			background = buttonBackgroundDisabled
			},
			onHover = {
			background = buttonBackgroundHover
			},
			onActive = {
			background = buttonBackgroundHover
			}
		};
	}

	protected GUIStyle SetButtonActive()
	{
		return new GUIStyle() { 
			normal = {
			background = buttonBackgroundSelected
			},
			onNormal = {
			background = buttonBackgroundSelected
			},
			onHover = {
			background = buttonBackgroundHover
			},
			onActive = {
			background = buttonBackgroundHover
			}
		};
	}

	protected GUIStyle SetButtonFocus()
	{
		return new GUIStyle() { 
			normal = {
			background = buttonBackgroundOnFocus
			},
			onNormal = {
			background = buttonBackgroundOnFocus
			},
			onHover = {
			background = buttonBackgroundHover
			},
			onActive = {
			background = buttonBackgroundHover
			}
		};
	}

	protected GUIStyle MakeGeneralAlign()
	{
		return new GUIStyle{
			alignment = TextAnchor.MiddleCenter,
			imagePosition=ImagePosition.ImageOnly,
		};
	}

	protected void SetBackGuiStyles()
	{

		buttonEnabled = SetButtonEnabled();

		buttonDisabled = SetButtonDisabled();

		buttonActive = SetButtonActive();

		buttonFocus = SetButtonFocus();

		generalImages = MakeGeneralAlign();
	}

	protected void SetBasicMenuTextures()
	{
		centerImage = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_Center") as Texture2D;
		buttonBackgroundSelected = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_BackGroundButton") as Texture2D;
		buttonBackgroundDisabled = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_BackGroundButtonDisabled") as Texture2D;
		buttonBackgroundEnabled = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_BackGroundButton") as Texture2D;
		buttonBackgroundHover = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_BackGroundButtonHover") as Texture2D;
		buttonBackgroundOnFocus = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_BackGroundButtonSelected") as Texture2D;
		buttonClose = Resources.Load("Style/" + StyleManager.activeStyle + "/RadialMenu_Close") as Texture;
		
	}

	
	/// <summary>
	/// On Repaint it draws the style, shown as hovered while the mouse is inside. It returns true
	/// only for a MouseUp inside the rectangle, so a press that began elsewhere still counts.
	/// </summary>
	private bool ReleaseArea(Rect aRect,GUIContent aContent,GUIStyle aStyle)
   {
        Event e = Event.current;
        bool result = aRect.Contains(e.mousePosition);
        if (e.type == EventType.Repaint)
               aStyle.Draw (aRect,aContent, result, true, true, false);
        else if (result && e.type == EventType.MouseUp)
              return true;        
        return false;
   }

	/// <summary>
	/// Its SendMessage command names this class's CloseMenu and targets this object. It is
	/// configured at the current distance and anchor, so PreparePositions and SetBasicMenuTextures
	/// must run first.
	/// </summary>
	private RoundMenuButton CreateCloseButton()
	{
		RoundMenuButton button = new RoundMenuButton();
		button.buttonName = "Close";
		button.simple = buttonClose;
		button.Active = buttonClose;
		button.target = gameObject;
		button.action = RoundMenuButton.ActionType.SendMessage;
		button.inputCommand = "CloseMenu";
		button.isActive = true;
		button.ConfigButton(idealDistance, buttonAnchor);

		return button;
	}

	private RoundMenuButton CreateGenericButton(float angleFromBottom)
	{
		RoundMenuButton button = new RoundMenuButton();
		button.simple = buttonClose;
		button.Active = buttonClose;
		// An angleFromBottom of 0 gives direction (0,1,0) and 90 gives (1,0,0); anchorPoint is
		// added and then subtracted, so only the unit vector matters.
		Vector3 goal = anchorPoint + new Vector3(Mathf.Sin(angleFromBottom * Mathf.Deg2Rad), Mathf.Cos(angleFromBottom * Mathf.Deg2Rad), 0);
		button.SetNormal((goal - anchorPoint).normalized);
		button.target = gameObject;
		button.action = RoundMenuButton.ActionType.SendMessage;
		button.inputCommand = "CloseMenu";
		button.ConfigButton(idealDistance, buttonAnchor);

		return button;
	}

	private Vector3 DefineNormal(float degrees)
	{
		Vector3 normal = defaultDirection.normalized;
		// Subtracting half the arc centres the buttons on defaultDirection. Example with (0,1,0)
		// and arc 180: degrees 0 gives (-1,0,0), 90 gives (0,1,0) and 180 gives (1,0,0).
		normal = Quaternion.AngleAxis(degrees - circunferenceArc / 2, -Vector3.forward) * normal;
		return normal;
	}

	
	private void ConfigCenterImage()
	{
		// Integer arithmetic on Screen.width: width 1920 with 4 buttons gives 160 + 30 × 5 = 310
		// pixels, so the square grows by about Screen.width/64 per entry.
		centerSize = Screen.width / 12 + (Screen.width / 8 / 8) * (buttons.Count + 1);
		centerImageRect = new Rect(anchorPoint.x, anchorPoint.y, centerSize, centerSize);
	}

	
	void Start()
	{
		// Order matters. Setup supplies the camera and self for PreparePositions. Textures must
		// exist before SetBackGuiStyles puts them into styles and before the close button takes
		// its image. The close button is inserted before CalculateAngle so it takes slot 0.
		Setup();
		PreparePositions();
		SetBasicMenuTextures();
		SetBackGuiStyles();
		if (useCloseButton)
		{
			InsertCloseIntoList();
		}
		CalculateAngle();
		ConfigCenterImage();
		BasicButtonSetup();
	}

	protected void BasicButtonSetup()
	{
		foreach(RoundMenuButton button in buttons)
        {
            button.ButtonPreset();
            button.GetComponentState();
        }
        CheckForPointing();
	}
	
	/// <summary>
	/// Marks each button's submenu as pointed, so OnMouseDown on that submenu's object no longer
	/// opens it.
	/// </summary>
	protected void CheckForPointing(){
		foreach(RoundMenuButton button in buttons)
        {
        	
            if(button.subMenu!=null)
            {
            	button.subMenu.isPointed=true;
            }
		}
	}

	protected void Setup()
	{
		self = gameObject;
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}

	public void PreparePositions()
	{
		Vector3 worldPosition = mainCamera.camera.WorldToScreenPoint(self.transform.position);
		anchorPoint = worldPosition + Vector3.up;

		RoundMenuButton tempButton = new RoundMenuButton();
		float releaseHeight = tempButton.GetSize();
		Vector3 vsize = new Vector3(releaseHeight, releaseHeight, 0);

		// WorldToScreenPoint measures y from the bottom, while GUI rectangles measure it from the
		// top, hence Screen.height minus. Example: height 1080, screen point (500,400), centerSize
		// 200 give anchor (400,580), the top-left corner of a square centred on the object.
		anchorPoint = new Vector3(worldPosition.x - centerSize / 2, Screen.height - (worldPosition.y + centerSize / 2) * 1, worldPosition.z);
		buttonAnchor = anchorPoint + ((Vector3.one * centerSize) - vsize) / 2;

		// This is 0 while closed and 0.465 × centerSize when fully open.
		idealDistance = AnimatingValue * ((centerSize / 2) * 0.93f);
	}

	public void CalculateAngle()
	{
		// Up to 271 degrees the spacing divides by count − 1, so the first and last buttons land
		// on both ends of the arc. Above that it divides by count, so the last button does not
		// overlap the first on a full ring. Example: 180° with 3 buttons gives 0, 90, 180; 360°
		// with 4 gives 0, 90, 180, 270.
		if(circunferenceArc <= 271)
		{
			RadialCommonArc = circunferenceArc / (buttons.Count - 1);
		}else
		{
			RadialCommonArc = circunferenceArc / (buttons.Count);
		}
		
		initialRadOffset = initialdegOffset;
		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].SetNormal(DefineNormal(RadialCommonArc * i));
			buttons[i].buttonAngle = RadialCommonArc;
		}
	}

	public void InsertCloseIntoList()
	{
		buttons.Insert(0, CreateCloseButton());
	}

	void OnGUI()
	{
		if (isShown)
		{
			// OnGUI runs several times per frame, once per GUI event, and positions are rebuilt
			// each time so the menu follows the camera and the current AnimatingValue.
			CalculateAngle();

			PreparePositions();
			ConfigCenterImage();

			GUI.DrawTexture(centerImageRect, centerImage);
			ExecuteButtonFunctions();

		}
	}

	protected void AnimateDistance()
	{
		AnimatingValue = AnimatingValue + menuAccel;
		// The step shrinks by 5.8% each tick but never drops below reduceLimit: 0.05, 0.0471,
		// 0.0444 and so on, so opening starts fast and settles into steady 0.012 steps.
		menuAccel *= 0.942f;
		if(menuAccel < reduceLimit)
		{
			menuAccel = reduceLimit;
		}
		// Overshoot is clamped to 1 and the step is reset, so the next animation starts from 0.05.
		if (AnimatingValue > 1)
		{
			AnimatingValue = 1;
			menuAccel = 0.05f;
			CancelInvoke("AnimateDistance");
		}

	}

	protected void Animateclose()
	{
		AnimatingValue = AnimatingValue - menuAccel;
		menuAccel *= 0.942f;
		if(menuAccel < reduceLimit)
		{
			menuAccel = reduceLimit;
		}
		if (AnimatingValue < 0)
		{
			AnimatingValue = 0;
			menuAccel = 0.05f;
			// Clearing isShown here stops OnGUI drawing only after the buttons have collapsed to
			// the centre.
			isShown = false;
			CancelInvoke("Animateclose");
		}

	}

	public void CloseMenu()
	{
		CancelInvoke("AnimateDistance");
		CancelInvoke("Animateclose");
		// Snaps to full radius first, so closing midway through opening jumps outward before
		// shrinking; menuAccel keeps whatever value it had.
		AnimatingValue = 1;
		InvokeRepeating("Animateclose", 0f, 0.03f);
	}

	void OnMouseDown()
	{
		// OnMouseDown needs a collider on this object, and menus marked as submenus ignore the
		// click. While closing, isShown stays true, so OpenMenu does nothing until the close
		// finishes.
		if(!isPointed){
			OpenMenu();
		}
	}
	
	public void OpenMenu()
	{
		if (!isShown)
		{
			CancelInvoke("AnimateDistance");
			CancelInvoke("Animateclose");
			isShown = true;
			InvokeRepeating("AnimateDistance", 0f, 0.03f);
		}
	}

	protected void ManageChoices()
	{
		
	}

	protected void ExecuteButtonFunctions()
	{
		
		foreach(RoundMenuButton button in buttons)
		{
            button.ConfigButton(idealDistance, buttonAnchor);
			switch (button.buttonType)
			{
				case RoundMenuButton.InteractionType.Toggle:
                    
                    GUIStyle tempStyle;
                    if(!button.isActive){
                        tempStyle=buttonDisabled;
                    }else
                    {
                        tempStyle=buttonActive;    
                    }
                    
					if (GUI.Button(button.GetRect(), button.content, tempStyle))
					{
						button.Execute();
					}
					break;
				case RoundMenuButton.InteractionType.Action:
					if (GUI.Button(button.GetRect(), button.content, buttonEnabled))
					{
						button.Execute();
					}
					break;
				case RoundMenuButton.InteractionType.ActionAndClose:
					if (GUI.Button(button.GetRect(), button.content, buttonEnabled))
					{
						button.Execute();
						CloseMenu();
					}
					break;
				case RoundMenuButton.InteractionType.Choice:
					if (GUI.Button(button.GetRect(), button.content, buttonEnabled))
                {
                    	button.Execute();
                }
					
					break;
				case RoundMenuButton.InteractionType.SubMenu:
					if (GUI.Button(button.GetRect(), button.content, buttonEnabled))
					{
						button.Execute();
					}
					break;
				case RoundMenuButton.InteractionType.SubMenuAndToggleFunction:
					if (GUI.Button(button.GetRect(), button.content, buttonEnabled))
					{
						button.Execute();
					}
					break;
                    // MenuFocus only closes the menu; it does not run the button's own action.
                    case RoundMenuButton.InteractionType.MenuFocus:
                    if (GUI.Button(button.GetRect(), button.content, buttonFocus))
                    {
                        CloseMenu();
                    }
                    break;
                    
			}
            button.GetComponentState();
        }
		
	}
}
