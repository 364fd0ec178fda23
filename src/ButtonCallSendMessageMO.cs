/*
 * Sends a set message name, with an optional string argument, to a target when the cursor is over
 * the object or on SingleClick. The target defaults to this object.
 */
using UnityEngine;

public class ButtonCallSendMessageMO : MonoBehaviour {

    public GameObject target;
    public string message;
    public bool useParameter;
    public string parameter;

	// Use this for initialization
	void Start () {
        // Gets the OnCursorOverManager instance at start and does not use the result.
        OnCursorOverManager.GetInstance();
        if(target == null){
            target = gameObject;
        }
	}
	
	void OnCursorOver () {
	    Send();
	}

    public void Send() {
        if(target != null){
            if(useParameter){
                target.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
            }else{
                // DontRequireReceiver means a target with no matching method is passed over
                // silently.
                target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void SingleClick(Vector2 pos)
    {
        Send();
    }
}
