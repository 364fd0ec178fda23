/*
 * Turns a mouse press on this object's collider into a SendMessage call to messageTarget. The call
 * names messageMethod and carries message as a string, int or float according to messageType, or
 * no argument when message is empty. With doubleTap set, a first press only arms a counter that
 * ResetCounter clears 0.4 seconds later, so a send needs a second press inside that window. The
 * clicked flag blocks further presses until OnMouseUp clears it.
 */
using UnityEngine;

public class Message3DButton : MonoBehaviour {

	protected bool clicked;
	protected Color original;
		
	public bool doubleTap;
	public MessageType messageType;
	public enum MessageType{String,Int,Float};
	public string messageMethod;
	public string message;
	public GameObject messageTarget;
		
	protected bool isInterface;
	
	protected int clickCounter;
	
	// Use this for initialization
	void Start () {

	if(isInterface){
		original = renderer.material.GetColor("_TintColor");
	}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnMouseDown() {
		if(!clicked){
			
		if(doubleTap){
			
			// Trace: press one sees clickCounter 0 and sends nothing, then the counter becomes 1;
			// press two within 0.4 s sees 1 and sends.
			if(clickCounter>0){
				if(message!= string.Empty) {
					switch (messageType)
					{
					case MessageType.String :
						messageTarget.SendMessage(messageMethod,message);break;
					case MessageType.Float  :
						messageTarget.SendMessage(messageMethod,eXtendsConvert.ToFloat(message,"."));break;
					case MessageType.Int    :
						messageTarget.SendMessage(messageMethod,eXtendsConvert.ToInt32(message));break;	
					}
					// Only the argument-carrying path sets clicked; the empty-message send leaves
					// it false, so that send can fire on every qualifying press.
					clicked = true;
					if(GetComponent<Animation>()){
						animation.Play("ButtonDown");
					}
				}else{
					messageTarget.SendMessage(messageMethod);
				}
			}
			
			// Cancelling before rescheduling restarts the 0.4 s window from each press rather than
			// from the first one.
			CancelInvoke("ResetCounter");
			clickCounter++;
			print(clickCounter);
			Invoke("ResetCounter",0.4f);
			
		}else{
			if(message!= string.Empty) {
				switch (messageType)
				{
				case MessageType.String :
					messageTarget.SendMessage(messageMethod,message);break;
				case MessageType.Float  :
					messageTarget.SendMessage(messageMethod,eXtendsConvert.ToFloat(message,"."));break;
				case MessageType.Int    :
					messageTarget.SendMessage(messageMethod,eXtendsConvert.ToInt32(message));break;	
				}
				clicked = true;
				if(GetComponent<Animation>()){
					animation.Play("ButtonDown");
				}
			}else{
				messageTarget.SendMessage(messageMethod);
			}
		}
		}
	}
	
	
	void ResetCounter(){
		clickCounter=0;
	}
	
	
	
	
	void OnMouseUp(){
		if(clicked){
			clicked = false;
			if(GetComponent<Animation>()){
				animation.Play("ButtonDown");
			}
		}
	}	
	
	protected void Feedback(){
		if(isInterface){
			if(clicked){
				renderer.material.SetColor("_TintColor",new Color(0.9f,.2f,.2f));
			}else{
				renderer.material.SetColor("_TintColor",original);
			}
		}
	}
}
