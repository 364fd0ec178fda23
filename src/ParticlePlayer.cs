/*
 * Registers this object with the scene's HelpGeneralSwitch object and lets Play restart its
 * particle system from a cleared state.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour {
	
	public bool playAtStart;
	
	protected ParticleSystem ps;
	
	// Use this for initialization
	void Start () {
		
		GameObject myself;
		myself=gameObject;
		
		try{
		GameObject ManagerList;
		ManagerList = GameObject.Find("HelpGeneralSwitch");
		ManagerList.SendMessage("AddItem",myself);
		}catch{Debug.Log("No Manager in the Scene");}
		
		
		
		ps=gameObject.GetComponent<ParticleSystem>();
		if(!playAtStart)
		{
			ps.Pause();
		}
	}
	
	public void Play()
	{
		if(IsInvoking("Replay")){
			CancelInvoke("Replay");
		}
		if(ps.isPlaying)
		{
			ps.Clear();
		}
		
		ps.Play();
		// Plays again 0.2 s before the duration ends; e.g. a 2 s system replays at 1.8 s.
		Invoke("Replay",ps.duration-0.2f);
		
	}
	
	public void Replay()
	{
		ps.Play();
	}
	
}
