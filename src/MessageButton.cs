/*
 * Sends messageMethod to messageTarget when OnClick is called from outside, with no mouse or
 * double-tap handling of its own. After a send that carries an argument, clicked is set, and it
 * blocks repeat sends until OnMouseUp clears it.
 */
using UnityEngine;

public class MessageButton : MonoBehaviour {

	protected bool clicked;
	protected Color original;
		
	public MessageType messageType;
	public enum MessageType{String,Int,Float};
	public string messageMethod;
	public string message;
	public GameObject messageTarget;
		
	protected bool isInterface;
	
	// Use this for initialization
	void Start () {

	if(isInterface){
		original = renderer.material.GetColor("_TintColor");
	}		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnClick() {
		if(!clicked){
			// An empty message skips conversion and calls messageMethod with no parameter; a
			// non-empty Int or Float message is converted with eXtendsConvert before sending.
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
