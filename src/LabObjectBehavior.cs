/*
 * Tracks whether a lab object is selected and, while it is and tips are on, shows its particle
 * indicators. Nothing here runs per frame, so IndicatorTips must be called from elsewhere.
 */
using UnityEngine;

public class LabObjectBehavior : MonoBehaviour {
	
	protected bool isSelected = false;
	protected bool showIndicators = false;
	public bool showTips = true;
	private bool indicatorsShowing = false;
	public GameObject[] particleIndicators;
	protected float TimeCounter = 0;

	public void Select(){
		isSelected = true;
	}

	public void Desselect(){
		isSelected = false;
	}

	protected void TurnOnIndicators(){

		foreach(GameObject go in particleIndicators){
			go.SetActive(true);
		}
		indicatorsShowing = true;		
	}

	protected void TurnOffIndicators(){

		foreach(GameObject go in particleIndicators){
			go.SetActive(false);
		}
		indicatorsShowing = false;

	}

	protected void RunCounter(){
		// Counts TimeCounter down by frame time; a value that overshoots below zero is clamped to
		// zero on the next call.
		if(TimeCounter < 0){
			TimeCounter = 0;
		}else if(TimeCounter > 0){
			TimeCounter -= Time.deltaTime;
		}


	}

	/// <summary>
	/// Hook run every call while selected; the base version only advances the counter.
	/// </summary>
	protected virtual void ManageIndicators(){
		RunCounter();
	}

	void IndicatorsState(){

		//Setup Particles
		if(particleIndicators.Length > 0){
			if(isSelected){

				// The indicatorsShowing check keeps the indicators from being reactivated on every
				// call.
				if(showIndicators == true && indicatorsShowing == false){
					TurnOnIndicators();
				}
				ManageIndicators();

			}else{
				// Runs on every call while deselected, not only once.
				TurnOffIndicators();
			}
		}

	}

	protected void IndicatorTips(){
		if(showTips){
			IndicatorsState();
		}
	}
}
