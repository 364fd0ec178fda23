/*
 * Collects objects registered through AddItem and, on Play, sends Play to those active in the
 * hierarchy; inactive ones stay listed but receive nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayActiveModule : MonoBehaviour {
	
	private List<GameObject> indicators;
	
	public void AddItem(GameObject item)
	{
		if(indicators==null)
		{
			indicators=new List<GameObject>();
		}
		
		indicators.Add(item);
	}
	
	public void Play()
	{
		if(indicators==null)
		{
			indicators=new List<GameObject>();
		}
		
		foreach(GameObject item in indicators)
		{
			if(item.activeInHierarchy)
			{
				item.SendMessage("Play",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
}
