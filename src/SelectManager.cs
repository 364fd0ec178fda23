using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns clicks and taps into selection and highlighting, and keeps the selection in step with the
/// camera, the animation bar and the lesson.
/// </summary>
public class SelectManager : MonoBehaviour
{
	private static SelectManager instance; //foi criado pois ficava duplicado objeto
	public static SelectManager Instance { 
		get { 
			if (instance){return instance;}
			else
			{
				GameObject sceneObjects = GameObject.Find("SelectManager");
				if (sceneObjects) //not null
				{
					SelectManager sa = sceneObjects.GetComponent<SelectManager>();
					if (sa) //not null
					{
						instance = sa;
						return sa;
					}
				}
				return instance;
			}
		} 
	}

	private string highlightColor = string.Empty;
	private float doubleClickTime = 0.5f;
	
	private CameraHover mainCamera;
	
	private List<SelectableObject> objects; //recebe todos os selecionaveis
	public SelectableObject selected;  //obj q foi selecionado
	
	private List<SelectableObject> highlighted;
	
	ModeManager modeManager;
	AnimationManager animationManager;
	UniqueLessonManager lessonManager;
	
	SelectableObject mouseDownHit;
	float timeOfFirstClick;
	SelectableObject clickedObj;
	
	private bool initialized;
	
	/// <summary>
	/// Select and the other entry points can run before Awake, so each one checks this flag and
	/// initialises lazily.
	/// </summary>
	void Awake ()
	{
		if (!initialized)
		{
			Initialize();
		}
	}

	private GameObject selectedTitleBackground;
	private GameObject selectedTitle;
	
	void Initialize ()
	{
		initialized = true;
		mainCamera = Camera.main.GetComponent<CameraHover>();
		
		modeManager = ModeManager.Instance;
		animationManager = AnimationManager.Instance;
		lessonManager = UniqueLessonManager.Instance;
		
		highlighted = new List<SelectableObject>();

		foreach (SelectableObject o in ReferenceManager.GetReference("SceneObjects").GetComponentsInChildren<SelectableObject>(true))
		{
			RegisterSelectable(o);
			o.Initialize();
		}
	}
	
	/// <summary>
	/// A click counts only when the press and the release hit the same selectable. Dragging the
	/// camera from one object to another therefore does not select anything.
	/// </summary>
	void Update()
	{		
		// Use mouse up and mouse down to determine clicks since mouse up and mouse down in the same spot equals a click
		
		bool mouseDown = false;
		bool mouseUp = false;
		
		if (Input.GetMouseButtonDown(0))
		{
			mouseDown = true;
		}
			
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				mouseDown = true;
			}
		}
				
		if(Input.GetMouseButtonUp(0))
		{
			mouseUp = true;
		}
		
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				mouseUp = true;
			}
		}
				
		if(mouseDown)
		{	
			// Don't to this if over GUI
			if(CheckIfOverGUI.IsOverGUI(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0))){return;}
				
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit))
			{
				SelectableObject selectable = hit.collider.gameObject.GetComponent("SelectableObject") as SelectableObject;
				
				if(selectable == null)
				{
					if(hit.collider.gameObject.GetComponent<HitboxScript>() != null)
					{
						selectable = hit.collider.gameObject.GetComponent<HitboxScript>().sel;
					}
				}
				
				// Falls back to the direct parent for colliders on child meshes. Only one level up
				// is checked.
				if(selectable == null)
				{
					if(hit.collider.transform.parent != null)
					{
						selectable = hit.collider.transform.parent.gameObject.GetComponent("SelectableObject") as SelectableObject;
					}
				}
				
				if(selectable != null)
				{
					mouseDownHit = selectable;
				}
			}
		}
		
		if(mouseUp)
		{
			// Don't to this if over GUI
			if(CheckIfOverGUI.IsOverGUI(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0))){mouseDownHit = null; return;}
				
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			RaycastHit hit;
			
			if(Physics.Raycast(ray, out hit))
			{
				SelectableObject selectable = hit.collider.gameObject.GetComponent("SelectableObject") as SelectableObject;

				if(selectable == null)
				{
					if(hit.collider.gameObject.GetComponent<HitboxScript>() != null)
					{
						selectable = hit.collider.gameObject.GetComponent<HitboxScript>().sel;
					}
				}
				
				if(selectable == null)
				{
					if(hit.collider.transform.parent != null)
					{
						selectable = hit.collider.transform.parent.gameObject.GetComponent("SelectableObject") as SelectableObject;
					}
				}
				
				if(selectable != null && selectable == mouseDownHit)
				{
					Clicked(selectable);
				}
			}
			
			mouseDownHit = null;
		}
		
		// Check if annotation is off screen...
		if(selected != null)
		{
			// An annotation is deselected once the camera looks at it from more than 25 degrees
			// off its facing direction. The check is skipped while the camera is still moving.
			if(selected.gameObject.name.StartsWith("Annotation"))
			{
				CameraHover camHover = Camera.main.GetComponent("CameraHover") as CameraHover;
				
				if(camHover.GetTweenTime() <= 0f)
				{
					float angle = Vector3.Angle(selected.GetCenter().forward, Camera.main.transform.position - selected.GetCenter().position);
					
					if(angle > 25f)
					{
						selected = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Annotations are kept out of this list, so ShowOnly and the menu lookups never hide them or
	/// match them.
	/// </summary>
	public void RegisterSelectable(SelectableObject obj)
	{
		// Used by selectableOBject to register itself when it inits itsel.
		// Necessary because each obj can init in any random order and we need it to get highlighted, but it may not already be initialized by the time we try to highlight
		if(objects == null)
		{
			objects = new List<SelectableObject>();
		}
		
		if(!obj.gameObject.name.StartsWith("Annotation"))
		{
			objects.Add(obj);
		}
	}
	
    public void Select(SelectableObject obj)
    {
		if(!initialized)
		{
		    Initialize();
		}
		
		// Selecting anything other than an annotation leaves annotation mode.
		if(modeManager.GetMode() == ModeManager.Mode.Annotation)
		{
			if(obj == null || !obj.gameObject.name.StartsWith("Annotation"))
			{
				modeManager.SetMode(ModeManager.Mode.Default);
			}
		}
				
		if (animationManager.IsShowingAnimationBar()){
			if(obj == null || !obj.gameObject.name.StartsWith("Annotation"))
			{
				// If the manager doesnt loop it, mark it as inactive
				if(animationManager.GetAnimator().keepAnimationGoing)
				{
					animationManager.HideAnimationMenu();
				}
				else
				{
					animationManager.StopAndHideAnimationMenu();
				}
				mainCamera.FollowAnimatedObject(null,null);
			}
		}
		
		Focus (obj);
        Show(obj);

        selected = obj;
		
		lessonManager.ObjectWasSelected(selected);
		
		if(selected != null && selected.showAnimationBar)
		{
			AnimatorControl anim = obj.animatorControl;
			
			if(anim == null)
			{
				anim = AnimatorControl.FindControler(obj.transform);
			}
			
			if(anim != null)
			{
				animationManager.ShowAnimationMenu(anim);
			}
			mainCamera.FollowAnimatedObject(selected.cameraGuideForAnimation,selected.cameraTargetForAnimation);
		}
		
		if(selected != null)
		{
			if(selected.gameObject.name.StartsWith("Annotation"))
			{
				mainCamera.FollowAnimatedObject(null,null);
				if(modeManager.GetMode() != ModeManager.Mode.Annotation)
				{
					modeManager.WaitTransitionAndGoToMode(ModeManager.Mode.Annotation);
				}
			}
		}
	}
	
	public void MenuItemSelected(string name)
	{
		foreach(SelectableObject s in objects)
		{
			// The first four characters of the menu item name are skipped before it is compared
			// with object names.
			if(s.gameObject.name == name.Substring(4))
			{
				Select(s);
				break;
			}
		}
	}
	
	//Focus faz a camera olhar para o objeto
    public void Focus(SelectableObject obj)
    {
		if(!initialized)
		{
            Initialize();
		}
		
		// Un-focus if null
		if(obj == null)
		{
			mainCamera.LookAt(null);
			return;
		}
		
        mainCamera.LookAtSelectableObject(obj);
	}
	
	//Clicked permite que você clique duas vezes em um objeto para selecioná-lo.
	private void Clicked( SelectableObject obj )
	{
		//permite que os objetos sejam selecionaveis caso o modo esteja em normal apenas.
		
		if (modeManager.GetMode() == ModeManager.Mode.Default)
		{
		// The second click must hit the same object within 0.5 s. A later click restarts the timer
		// instead of selecting.
		if( clickedObj != obj )
		{
			clickedObj = obj;
			timeOfFirstClick = Time.time;
		}
		else if( clickedObj == obj )
		{
			if( (Time.time - timeOfFirstClick) > doubleClickTime )
			{
				timeOfFirstClick = Time.time;
			}
			else
			{
				Select( obj );
			}
		}
		}
		else if(modeManager.GetMode() == ModeManager.Mode.Highlight)
		{
			 // In highlight mode each click toggles the object, using the colour last set with
			 // SetHighlightColor.
			 HighlightMultiple(obj, highlightColor);	
		}
	}
	
	//METODO PARA "ESCONDER" O OBJETO
	public void Hide(SelectableObject obj)
	{
		if(!initialized)
		{
            Initialize();
		}

		if(obj.showAnimationBar)
		{
			animationManager.StopAndHideAnimationMenu();
			mainCamera.FollowAnimatedObject(null,null);
		}

        obj.gameObject.SetActive(false);
	}
	
    //METODO PARA O OBJETO APARECER NOVAMENTE (OBJETO PEGA AS MESMAS INFORMAÇÕES QUE POSSUIA ANTES)
	public void Show(SelectableObject obj)
	{		
		if(!initialized)
		{
            Initialize();
		}

		if(obj == null)
		{
			return;
		}

        obj.gameObject.SetActive(true);
		
		Focus(obj);
	}

    //ESTE METODO EH CHAMADO DE OUTRO SCRIPT PARA QUE APENAS O OJETO ESCOLHIDO SEJA MOSTRADO
    public void ShowOnly(SelectableObject obj)
    {
		if(!initialized)
		{
            Initialize();
		}

        //ESTE FOR SEPARA OS OBJETOS QUE SERÃO APLICADOS OS METODOS
		objects.RemoveAll(delegate(SelectableObject s){return s == null;});
		
        foreach (SelectableObject other in objects)
        {
			// Every registered object that is not a descendant or ancestor of obj is hidden, including obj
			// itself, which is why it is shown again at the end.
			if(!IsChildOf(obj, other) && !IsChildOf(other, obj))
			{
            	Hide(other); //MANDA O OBJETO OBTIDO NO FOR ANTERIOR PARA SER "ESCONDIDO"
			}
			else
			{
				if(IsChildOf(other, obj))
				{
					other.gameObject.SetActive(true);
				}
				Show(obj);
			}
        }
		
        Show(obj);
    }
	
	public void HighlightSingleObject(SelectableObject obj, string color)
	{
		if(!initialized)
		{
            Initialize();
		}
		
		UnhighlightAll();
		
		obj.Highlight(true, color);
		
		highlighted.Add (obj);
	}
	
	public void UnhighlightAll()
	{
		if(!initialized)
		{
            Initialize();
		}

		foreach(SelectableObject h in highlighted)
		{
			h.Highlight(false, string.Empty);
		}

		highlighted.Clear();
	}

	public void HighlightMultiple(SelectableObject obj, string color)
	{
		if(!initialized)
		{
            Initialize();
		}

		if(highlighted.Contains(obj))
		{
			highlighted.Remove(obj);
			obj.Highlight(false, color);
		}
		else
		{
			obj.Highlight(true, color);
			highlighted.Add (obj);
		}
    }
	
	public void Unhighlight(SelectableObject obj)
	{
		if(!initialized)
		{
            Initialize();
		}

		if(highlighted.Contains(obj))
		{
			highlighted.Remove(obj);
			obj.Highlight(false, string.Empty);
		}

     }
    
	public void SetHighlightColor(string color)
    {
        highlightColor = color;
    }
    
	public string GetHighlightColor()
    {
        return highlightColor;
    }

    public SelectableObject GetSelected()
    {
        return selected;
    }
	
	/// <summary>
	/// Walks up from possibleChild. An object is not its own child, so passing the same object
	/// twice gives false.
	/// </summary>
	private bool IsChildOf(SelectableObject possibleParent, SelectableObject possibleChild)
	{
		for(Transform t = possibleChild.gameObject.transform.parent; t != null; t = t.parent)
		{
			if(t.gameObject == possibleParent.gameObject)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike Select, this does not focus the camera or notify the lesson. A null obj leaves any
	/// animation bar open.
	/// </summary>
	public void SelectWithoutAdjustingCamera(SelectableObject obj)
	{
		if(!initialized)
		{
			Initialize();
		}
		
		if (animationManager.IsShowingAnimationBar()){
			if(obj != null && !obj.gameObject.name.StartsWith("Annotation"))
			{
				// If the manager doesnt loop it, mark it as inactive
				if(animationManager.GetAnimator().keepAnimationGoing)
				{
					animationManager.HideAnimationMenu();
				}
				else
				{
					animationManager.StopAndHideAnimationMenu();
				}
				mainCamera.FollowAnimatedObject(null,null);
			}
		}
		
        selected = obj;
		
		if(obj != null)
		{
        	obj.gameObject.SetActive(true);
		}
				
		if(selected != null && selected.showAnimationBar)
		{
			AnimatorControl anim = obj.GetComponent<AnimatorControl>();
			
			if(anim != null)
			{
				animationManager.ShowAnimationMenu(anim);
			}
			mainCamera.FollowAnimatedObject(selected.cameraGuideForAnimation,selected.cameraTargetForAnimation);
		}
		
		if(selected != null)
		{
			if(selected.gameObject.name.StartsWith("Annotation"))
			{
				mainCamera.FollowAnimatedObject(null,null);
				if(modeManager.GetMode() != ModeManager.Mode.Annotation)
				{
					modeManager.WaitTransitionAndGoToMode(ModeManager.Mode.Annotation);
				}
			}
		}
	}
}
