/*
 * When an entering object's name or tag is in the configured lists, calls a method on
 * messageTarget through SendMessage. The value is passed as a string or converted to int or float
 * first. isTrigger picks whether trigger entries or physical collisions count; the other event
 * type is ignored.
 */
using UnityEngine;

public class CollisionSendSignal : MonoBehaviour {
	
	public enum MessageType{

		STRING,
		INT,
		FLOAT
	}
	// Some config for the type of collider you expect to have
	public bool isTrigger;
	public string[] namesToCheck;
	public string[] tagsToCheck;
	// The command to send
	public MessageType type;
	public GameObject messageTarget;
	public string commandName;
	public string commandValue;
	
	void OnTriggerEnter(Collider col){
		
		if(isTrigger){
						
			// Each matching name and each matching tag sends once, so an object matching both
			// lists, or listed twice, fires the message more than once.
			foreach(string str in namesToCheck){
				
				if(col.gameObject.name == str){
					SendMessageToTarget();
				}
				
			}
			
			foreach(string tag in tagsToCheck){
				
				if(col.tag == tag){
					SendMessageToTarget();
				}
				
			}
			
		}
	}
	
	void OnCollisionEnter(Collision col){
		
		foreach(ContactPoint contact in col.contacts){
			// Draws each contact normal as a white debug ray for inspection.
			Debug.DrawRay(contact.point, contact.normal, Color.white);
		}
		
		Debug.Log("Collision!");
		
		if(!isTrigger){
			
			
			foreach(string str in namesToCheck){
				
				if(col.gameObject.name == str){
					SendMessageToTarget();
				}
				
			}
			
			foreach(string tag in tagsToCheck){
				
				if(col.gameObject.tag == tag){
					SendMessageToTarget();
				}
				
			}
			
		}
		
	}
	
	void SendMessageToTarget(){
		
		// The message type chosen in the inspector decides how commandValue is converted before
		// sending.
		switch( type ){
			
		case MessageType.STRING:
			messageTarget.SendMessage(commandName, commandValue);
			break;
			
		case MessageType.INT:
			messageTarget.SendMessage(commandName, eXtendsConvert.ToInt32(commandValue));
			break;
			
		case MessageType.FLOAT:
			messageTarget.SendMessage(commandName, eXtendsConvert.ToFloat(commandValue, ".") );
			break;
			
		}
		
	}
	
}
