/*
 * Sends a set message name, with an optional string argument, to a target object when clicked or
 * on SingleClick. The target defaults to this object.
 */
using UnityEngine;

public class ButtonCallSendMessage : MonoBehaviour {

    public GameObject target;
    public string message;
    public bool useParameter;
    public string parameter;

	// Use this for initialization
	void Start () {
        if(target == null){
            target = gameObject;
        }
	}
	
	void OnClick () {
	    Send();
	}

    public void Send() {
        if(target != null){
            if(useParameter){
                // DontRequireReceiver means a target with no matching method is passed over
                // silently.
                target.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
            }else{
                target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// SingleClick gives a second way to trigger the same send, and the position is ignored.
    /// </summary>
    void SingleClick(Vector2 pos)
    {
        Send();
    }
}
