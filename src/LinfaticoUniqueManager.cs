/*
 * Each step calls SetupStep, then writes the "_Outline" float on every renderer material under
 * objs[2] and objs[4], inactive children included. The defaults are 0.002 and 0.006, and Step2
 * sets both to 0.002.
 */
using UnityEngine;

public class LinfaticoUniqueManager : UniqueLessonManager {
	public GameObject[] objs;

	override protected void Initialize () {
	}

	override public void ObjectWasSelected ( SelectableObject obj ) {
	}
	
	override public void StepWasSelected ( string stepID ) {
		SetupStep( stepID );
		Debug.Log( stepID );
		foreach ( Renderer it in objs[4].GetComponentsInChildren < Renderer >( true ) ) {
			// Renderer.material gives each renderer its own material instance, so only these
			// renderers change.
			it.material.SetFloat( "_Outline", 0.002f );
		}
		foreach ( Renderer it in objs[2].GetComponentsInChildren < Renderer >( true ) ) {
			it.material.SetFloat( "_Outline", 0.006f );
		}

		if ( stepID == "Step1" ) {
		}
		else if ( stepID == "Step2" ) {
			foreach ( Renderer it in objs[4].GetComponentsInChildren < Renderer >( true ) ) {
				it.material.SetFloat( "_Outline", 0.002f );
			}
			foreach ( Renderer it in objs[2].GetComponentsInChildren < Renderer >( true ) ) {
				it.material.SetFloat( "_Outline", 0.002f );
			}
		}
		else if ( stepID == "Step3" || stepID == "Step4" ) {
		}
		else if ( stepID == "Step5" ) {
		}
	}
}
