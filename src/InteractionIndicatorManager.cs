/*
 * Keeps a list of indicator objects and sends Play to each one. Objects with no Play receiver are
 * skipped without error.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionIndicatorManager : MonoBehaviour {

	public List<GameObject> indicators;
	public void AddItem(GameObject item){

		indicators.Add(item);
		
	}

	public void Play(){
		if(indicators.Count > 0){
			foreach(GameObject go in indicators){
				go.SendMessage("Play",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
