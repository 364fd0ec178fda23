/*
 * Plays a list of animation states one after another in a loop. PlayAnim sets every animation to
 * play once, poses the first at its start and the rest at their end, and marks the current state.
 * Update then waits until that state's animation time equals its total time. It then hides that
 * state's objects, moves cyclically to the next state, restarts that state's animation and shows
 * its objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SinapseState
{
	public GameObject[] objs;
	
	public AnimatorControl animCtrl;

	/// <summary>
	/// Marks whether this state has been started. Update advances only from a state whose flag is
	/// set.
	/// </summary>
	bool state;

	public void SetState(bool set)
	{
		state = set;
	}

	public bool GetState()
	{
		return state;
	}
}

public class SinapseControl : MonoBehaviour {
	
	public List<SinapseState> states;

	bool playing = false;
	int currState;

	// Use this for initialization
	void Start () {
		currState = 0;
	}

	void OnDisable()
	{
		// Clearing every flag means Update cannot advance until PlayAnim marks the current state
		// again. currState itself is kept.
		for(int i = 0; i < states.Count; i++)
		{
			states[i].SetState(false);
		}
		playing = false;
	}

	public void PlayAnim()
	{
		if(states.Count == 0)
		{
			Debug.Log("No Animations to play");
			return;
		}
		states[0].animCtrl.animation.wrapMode =  WrapMode.Once;
		states[0].animCtrl.PlayAnimationAtNormalizedTime(0);
		
		for(int i = 1; i < states.Count; i++)
		{
			states[i].animCtrl.animation.wrapMode =  WrapMode.Once;
			states[i].animCtrl.PlayAnimationAtNormalizedTime(1);
		}
		playing = true;
		states[currState].SetState(true);
	}

	public void StopAnim()
	{
		playing = false;
	}


	void Update () {
		if(playing)
		{
			// Uses exact equality, so advancing needs the reported time to reach the total
			// exactly.
			if(states[currState].GetState() && states[currState].animCtrl.GetCurrentAnimationTime() == states[currState].animCtrl.GetTotalAnimationTime())
			{

				foreach(GameObject obj in states[currState].objs)
				{
					obj.SetActive(false);
				}

				currState++;
				// With 3 states, index 2 goes to 3 % 3 = 0, looping back to the first state.
				currState = currState % states.Count;
				states[currState].animCtrl.PlayAnimationAtNormalizedTime(0);

				foreach(GameObject obj in states[currState].objs)
				{
					obj.SetActive(true);
				}
				states[currState].SetState(true);
			}
		}

	}
}
