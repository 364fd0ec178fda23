  /*
   * Holds one configurable action: when Execute receives a state equal to condition, ignoring
   * case, it runs command on target using inputOne and inputTwo as operands. Depending on the
   * command, these are a method name and argument, a clip name and speed, a component name and
   * on/off switch, or a number and a mode. Several cases lowercase and trim condition or inputTwo
   * in place, so the stored fields change on first use.
   */
  using UnityEngine;


[System.Serializable]
public class ObjectBehaviourAtribute{

	public string condition;
	public Operation command = Operation.SendMessageSTR;
	public string inputOne;
	public string inputTwo;
	public GameObject target;
	
	public enum Operation{ToggleComponent,ToggleMesh,ToggleActive,PlayAnimation,SendMessageSTR,SendMessageINT,SendMessageFLT,ChangeLightValue,SetPosition}
	
	public void Execute(string state){
		// Both sides are lowercased, so "Open" matches "open"; condition itself is overwritten
		// with its lowercase form.
		condition = condition.ToLower();
		state = state.ToLower();
		
		if(state==condition){
			switch(command){
			case Operation.SendMessageSTR:
				if(inputTwo.Length>0){
					target.SendMessage(inputOne,inputTwo);	
				}else{
					target.SendMessage(inputOne);	
				}
			break;			
			case Operation.SendMessageINT:
				if(inputTwo.Length>0){
					target.SendMessage(inputOne,eXtendsConvert.ToInt32(inputTwo));	
				}else{
					target.SendMessage(inputOne);	
				}
			break;
			// With no argument the method still receives 0f, while the string and int cases send
			// none.
			case Operation.SendMessageFLT:
				if(inputTwo.Length>0){
					target.SendMessage(inputOne,eXtendsConvert.ToFloat(inputTwo,"."));	
				}else{
					target.SendMessage(inputOne,0f);	
				}
			break;
			case Operation.PlayAnimation:
				if(inputTwo.Length>0){
					// A negative speed starts the clip from its end, so it plays backwards; 0 or
					// more starts from the beginning.
					if(eXtendsConvert.ToFloat(inputTwo,".")<0){
						// A normalizedTime of 1 places the clip at its last frame.
						target.animation[inputOne].normalizedTime = 1;
					}else{
						target.animation[inputOne].normalizedTime = 0;
					}					
					
					target.animation.Play(inputOne);
					target.animation[inputOne].speed = eXtendsConvert.ToFloat(inputTwo,".");
				}else{
					target.animation.Play(inputOne);
				}
			break;		
			case Operation.ToggleComponent:
				// The component is looked up by type name and cast to MonoBehaviour; with an empty
				// inputTwo nothing changes.
				MonoBehaviour comp = target.GetComponent(inputOne) as MonoBehaviour;
				if(inputTwo.Length>0){
					inputTwo=inputTwo.ToLower();
					inputTwo=inputTwo.Trim();
					if(inputTwo=="on"){
						comp.enabled = true;
					}else if(inputTwo=="off"){
						comp.enabled = false;
					}else{
						comp.enabled = !comp.enabled;
					}
				}
			break;	
			case Operation.ToggleActive:
				// Only "on" and "off" set a fixed state; any other non-empty text flips it, and an
				// empty inputTwo does nothing. The flip reads activeInHierarchy.
				if(inputTwo.Length>0){
					inputTwo=inputTwo.ToLower();
					inputTwo=inputTwo.Trim();
					if(inputTwo=="on"){
						target.SetActive(true);
					}else if(inputTwo=="off"){
						target.SetActive(false);
					}else{
						target.SetActive(!target.activeInHierarchy);
					}
				}
			break;	
			case Operation.ToggleMesh:
				if(inputTwo.Length>0){
					// GetComponentsInChildren also returns the target's own MeshRenderer.
					MeshRenderer[] meshtoggle = target.GetComponentsInChildren<MeshRenderer>();
					inputTwo=inputTwo.ToLower();
					inputTwo=inputTwo.Trim();
					if(meshtoggle.Length>0){
						if(inputTwo=="on"){
							foreach(MeshRenderer mesh in meshtoggle){
								mesh.enabled=true;
							}
						}else if(inputTwo=="off"){
							foreach(MeshRenderer mesh in meshtoggle){
								mesh.enabled=false;
							}
						}else{
							foreach(MeshRenderer mesh in meshtoggle){
								mesh.enabled=!mesh.enabled;
							}						
						}
					}				
				}
			break;	
			case Operation.ChangeLightValue:
			// Here inputOne holds the number and inputTwo the mode. The "group" modes act on every
			// Light on target and its children, the others act on target.light, and an
			// unrecognized mode sets the intensity directly. Example: intensity 2 with inputOne
			// "0.5" gives 1 for "groupmultiply" and 2.5 for "add".
			inputTwo=inputTwo.ToLower();
				inputTwo=inputTwo.Trim();
				if(inputTwo=="group"){
					Light[] ligs = target.GetComponentsInChildren<Light>();
					foreach(Light lig in ligs){
						lig.intensity = eXtendsConvert.ToFloat(inputOne,".");
					}
				}else if(inputTwo=="groupmultiply"){
					Light[] ligs = target.GetComponentsInChildren<Light>();
					foreach(Light lig in ligs){
						lig.intensity *= eXtendsConvert.ToFloat(inputOne,".");
					}
				}else if(inputTwo=="groupadd"){
					Light[] ligs = target.GetComponentsInChildren<Light>();
					foreach(Light lig in ligs){
						lig.intensity += eXtendsConvert.ToFloat(inputOne,".");
					}
				}else if(inputTwo=="groupminus"){
					Light[] ligs = target.GetComponentsInChildren<Light>();
					foreach(Light lig in ligs){
						lig.intensity -= eXtendsConvert.ToFloat(inputOne,".");
					}
				}else if(inputTwo=="multiply"){
					target.light.intensity *= eXtendsConvert.ToFloat(inputOne,".");
				}else if(inputTwo=="add"){
					target.light.intensity += eXtendsConvert.ToFloat(inputOne,".");
				}else if(inputTwo=="minus"){
					target.light.intensity -= eXtendsConvert.ToFloat(inputOne,".");
				}else{
					target.light.intensity = eXtendsConvert.ToFloat(inputOne,".");
				}
			break;	
			case Operation.SetPosition:
			inputTwo=inputTwo.ToLower();
				inputTwo=inputTwo.Trim();
				// "setx/y/z" replace one localPosition axis with inputOne, and "setglobalx/y/z"
				// replace one world-position axis; any other mode leaves the target unmoved. E.g.
				// localPosition (1, 2, 3), inputOne "5", "sety" gives (1, 5, 3).
				if(inputTwo=="setx"){
					target.transform.localPosition = new Vector3(eXtendsConvert.ToFloat(inputOne,"."),target.transform.localPosition.y,target.transform.localPosition.z);
				}else if(inputTwo=="sety"){
					target.transform.localPosition = new Vector3(target.transform.localPosition.x,eXtendsConvert.ToFloat(inputOne,"."),target.transform.localPosition.z);
				}else if(inputTwo=="setz"){
					target.transform.localPosition = new Vector3(target.transform.localPosition.x,target.transform.localPosition.y,eXtendsConvert.ToFloat(inputOne,"."));
				}else if(inputTwo=="setglobalx"){
					target.transform.position = new Vector3(eXtendsConvert.ToFloat(inputOne,"."),target.transform.position.y,target.transform.position.z);
				}else if(inputTwo=="setglobaly"){
					target.transform.position = new Vector3(target.transform.position.x,eXtendsConvert.ToFloat(inputOne,"."),target.transform.position.z);
				}else if(inputTwo=="setglobalz"){
					target.transform.position = new Vector3(target.transform.position.x,target.transform.position.y,eXtendsConvert.ToFloat(inputOne,"."));
				}
			break;			
		}			
		}
	}
}
