using UnityEngine;
/// <summary>
/// Data and actions for one button of a round menu, drawn through UnityEngine.GUI.
/// </summary>
[System.Serializable]
public class RoundMenuButton{
  	//the name of the button
	[Header("+Button Config+  ----------------------------------------------------------------")]
	public string buttonName;
	
	[Space(22)]
	//the type of the button when it is clicked.
	public InteractionType buttonType;
		//ActionAndClose, Action, Toggle, SubMenu, SubMenuAndToggle.
	public enum InteractionType{ActionAndClose,Action,MenuFocus,Choice,Toggle,SubMenu,SubMenuAndToggleFunction};

	//a tooltip that appear when the player stop his mouse over the button.
	[TextArea]
	public string tooltip;
	
	[Space(30)]
	//the simple texture applied to the button.
	public Texture simple;
	//the texture applied to the button when it is in a 'True' state, designed to toggle type button. The button body have to have the state changed with the method ConfigButton
	public Texture Active;
	//the configuration rect for the UnityEngine.GUI, to properly locate and scale the button. 
	[HideInInspector]
	public Rect imageConfig;
	//these are calculations used internally to locate and draw the button around the menu.
	[HideInInspector]
		public Vector2 normalDirection;
		public void SetNormal(Vector2 nm){
			normalDirection = nm;
		}
		public Vector2 GetNormal(){
			return normalDirection;
		}	
	[HideInInspector]	
	//also rotation of the button around the menu.
	public float buttonAngle;
	
	protected Vector2 currentPos;
	
	public Rect GetRect(){
		 return imageConfig;
	}
	
	//the size of the button (in pixels).
	protected float buttonSize = Screen.width/18;

	public void SetSize(float size){
		 buttonSize = size;
 	}

  	public float GetSize(){
		 return buttonSize;
	}
	
	
	/// <summary>
	/// reference to the submenu. A menu can have children submenus, that are designed to be locked off sight, until the parent is selected, being great to organize things as actions (place objects on the terrarium, for instance)
	/// </summary>
	[Space(22)]
	public RoundMenuManager subMenu;
	// if this menu have a subMenu.
	[HideInInspector]
	public bool haveSubMenu;
	[HideInInspector]
	//if the button can be toggle on and off
	[Header("+Function+  ---------------------------------------------------------")]
	public bool isToggle;
	[HideInInspector]
	//if the button can be set as the only active in its menu.
	public bool isChoice;
	[HideInInspector]
	public bool isChosen;
	[HideInInspector]
	//if the menu will automaticaly have its state toggleled.
	public bool isActive;
	
	/// <summary>
	/// MenuFocus and Choice are not listed, so they keep the flags they already had.
	/// </summary>
	public void ButtonPreset(){
		switch(buttonType){
			case InteractionType.ActionAndClose:			isToggle=false;closeAfterUse=true;haveSubMenu=false;break;	
			case InteractionType.Action:					isToggle=false;closeAfterUse=false;haveSubMenu=false;break; 
			case InteractionType.Toggle:					isToggle=true;closeAfterUse=false;haveSubMenu=false;break;
			case InteractionType.SubMenu:					isToggle=true;closeAfterUse=false;haveSubMenu=true;break;
			case InteractionType.SubMenuAndToggleFunction:	isToggle=true;closeAfterUse=false;haveSubMenu=true;break;
		}
	}

	[HideInInspector]
	//if the button will be hidden (and the menu closed) after clicked.
	public bool closeAfterUse;
	
	[HideInInspector]
	//if the menu is the 'focus of a submenu', or the menu that need confirm the 'selection' of submenu.
	public bool isTheFocus;
	
	//the object affected by the functions on the button (has to be also on the menu).
	[Space(22)]
	public GameObject target;
	
	//the function that will be activated by the button
	public enum ActionType{SendMessage,SendMessageString,SendMessageINT,SendMessageFloat,ToggleActive,ToggleComponent,PlayAnimation,ChangeColor};
	[HideInInspector]
	public string originalProperty;
	
	[Space(22)]
	public ActionType action;
		//SendMessage: will invoke the method in the object, specified in 'inputCommand'.
		//SendMessageString: will invoke the method in the object, specified in 'inputCommand', with a string passed as variable, specified in 'inputProperty'.
		//SendMessageINT: will invoke the method in the object, specified in 'inputCommand', with a integer passed as variable, specified in 'inputProperty'.
		//SendMessageFloat: will invoke the method in the object, specified in 'inputCommand', with a floart passed as variable, specified in 'inputProperty'.
		//ToggleActive: will toggle the visible state of the object.
		//ToggleComponent: will toggle the state (enabled x disabled) of the component, specified in 'inputCommand', on target object.
		//PlayAnimation: will play the animation, specified in 'inputCommand', on target object.
		//ChangeColor: will apply a chosen color, specified in 'inputProperty', to the material, specified in 'inputCommand'.
		
	[Space(22)]
	public string inputCommand;
	public string inputProperty;
		

	/// <summary>
	/// Reads the target's current state into isActive and picks the matching texture.
	/// </summary>
	public void GetComponentState(){
		switch(action){
			case ActionType.SendMessage:																			break;
			case ActionType.SendMessageString:																		break;
			case ActionType.SendMessageINT:																			break;
			case ActionType.SendMessageFloat:																		break;
			case ActionType.PlayAnimation:																			break;	
			case ActionType.ToggleComponent:													
				// inputCommand must name a component on target, or comp is null and reading
				// enabled throws.
				MonoBehaviour comp = target.GetComponent(inputCommand) as MonoBehaviour;
			if(comp.enabled){
				isActive = true;
			}else{
				isActive=false;
			}
			break;
			case ActionType.ToggleActive:
			if(target.activeSelf){
				isActive = true;
			}else{
				isActive=false;
			}
			break;
			case ActionType.ChangeColor:
			// ChangeColor parses the colour from inputProperty and marks the button with "#".
			actualColor = eXtendsConvert.ToColor(inputProperty);
			content.text="#";
			break;
		}
		
		if(isActive){
			content.image=Active;
		}else{
			content.image=simple;
		}
	}
	
	[HideInInspector]
	public GUIContent content;
	protected Texture customColor;
	[HideInInspector]
	public Color actualColor = Color.white;
	
	public void ConfigButton(float distance, Vector3 sp){
		// Position is the menu centre sp moved distance pixels along normalDirection; e.g. centre
		// (100,100), normal (0,1), distance 50 gives (100,150).
		currentPos = new Vector2(sp.x+normalDirection.x*distance,sp.y+normalDirection.y*distance);
		imageConfig = new Rect(currentPos.x,currentPos.y,buttonSize,buttonSize);
		// A fresh GUIContent on each call, so text set earlier, such as "#", is cleared.
		content = new GUIContent();
		if(isActive){
			content.image=Active;
		}else{
			content.image=simple;
		}		
		content.text = string.Empty;
		content.tooltip = tooltip;

 	}	
		/// <summary>
		/// The texture is chosen from isActive before the flip, so it shows the state from before
		/// this click.
		/// </summary>
		public void Execute(){
						if(isActive){
							content.image=Active;
						}else{
							content.image=simple;
						}

			switch(buttonType){
			case InteractionType.ActionAndClose:			ExecuteButtonFunction();break;	
			case InteractionType.Action:					ExecuteButtonFunction();break;
			case InteractionType.Toggle:					ExecuteButtonFunction();break;
			// A plain SubMenu runs no action; it only flips isActive.
			case InteractionType.SubMenu:																			break;
			case InteractionType.SubMenuAndToggleFunction:	ExecuteButtonFunction();break;
			}
			
			if(isToggle){
				isActive = !isActive;
			}			
		}
	
	public void ExecuteButtonFunction(){
		switch(action){
			case ActionType.SendMessage:
				target.SendMessage(inputCommand);				
			break;
			
			case ActionType.SendMessageString:
				if(inputProperty.Length>0){
					target.SendMessage(inputCommand,inputProperty);	
				}else{
					target.SendMessage(inputCommand);	
				}
			break;
			
			case ActionType.SendMessageINT:
				if(inputProperty.Length>0){
					target.SendMessage(inputCommand,eXtendsConvert.ToInt32(inputProperty));	
				}else{
					target.SendMessage(inputCommand);	
				}
			break;
			
			case ActionType.SendMessageFloat:
				if(inputProperty.Length>0){
					target.SendMessage(inputCommand,eXtendsConvert.ToFloat(inputProperty,"."));	
				}else{
					// An empty float property sends 0 instead of no argument.
					target.SendMessage(inputCommand,0f);	
				}	
			break;
			
			case ActionType.PlayAnimation:
				if(inputProperty.Length>0){
					// Below 0 the clip starts at its end so negative speeds play backwards; speed
					// is applied after Play.
					if(eXtendsConvert.ToFloat(inputProperty,".")<0){
						target.animation[inputCommand].normalizedTime = 1;
					}else{
						target.animation[inputCommand].normalizedTime = 0;
					}					
					
					target.animation.Play(inputCommand);
					target.animation[inputCommand].speed = eXtendsConvert.ToFloat(inputProperty,".");
				}else{
					target.animation.Play(inputCommand);
				}
			break;		
			case ActionType.ToggleComponent:
			MonoBehaviour comp = target.GetComponent(inputCommand) as MonoBehaviour;
				if(inputProperty.Length>0){
					inputProperty=inputProperty.ToLower();
					inputProperty=inputProperty.Trim();
					if(inputProperty=="on"){
						comp.enabled = true;
					}else if(inputProperty=="off"){
						comp.enabled = false;
					}else{
						comp.enabled = !comp.enabled;
					}
				}else{
					comp.enabled = !comp.enabled;
				}
			break;	
			case ActionType.ToggleActive:
				if(inputProperty.Length>0){
					inputProperty=inputProperty.ToLower();
					inputProperty=inputProperty.Trim();
					if(inputProperty=="on"){
						target.SetActive(true);
					}else if(inputProperty=="off"){
						target.SetActive(false);
					}else{
						target.SetActive(!target.activeSelf);
					}
				}else{
					target.SetActive(!target.activeSelf);
				}
			break;
			case ActionType.ChangeColor:
				if(inputCommand.Length>0){
					// Copies the current material before changing it, so the colour is set on the
					// copy assigned to this renderer.
					Material m = new Material(target.renderer.material);
					// inputCommand is the property name without the underscore; e.g.
					// "EmissionColor" sets "_EmissionColor".
					m.SetColor("_"+inputCommand,eXtendsConvert.ToColor(inputProperty));
					target.renderer.material = m;
				}else{
					Material m = new Material(target.renderer.material);
					m.SetColor("_Color",eXtendsConvert.ToColor(inputProperty));
					target.renderer.material = m;
				}
			break;
		}
	}
}
