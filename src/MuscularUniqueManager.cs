/*
 * Drives the muscular lesson around three systems found by name at startup. Selecting the
 * circulatory or digestive system makes it transparent (the digestive one also shows detail) and
 * undoes this for the previously selected one. Each step resets both systems to opaque, with
 * digestive detail off, before selecting and animating what it needs.
 */
using UnityEngine;

public class MuscularUniqueManager : UniqueLessonManager {
	SelectableObject muscular;
	SelectableObject digestorio;
	SelectableObject circulatorio;

	/// <summary>
	/// Holds the previous selection so ObjectWasSelected can undo its changes; comparisons are by
	/// name only.
	/// </summary>
	SelectableObject lastSelected;

	override protected void Initialize () {
		// find the systems we're interested in.
		foreach ( SelectableObject it in GameObject.Find( "SceneObjects" ).GetComponentsInChildren ( typeof( SelectableObject ) , true) ) {
			if ( it.gameObject.name == "Sistema_Muscular" ) {
				muscular = it;
			}
			if ( it.gameObject.name == "Sistema_Circulatorio" ) {
				circulatorio = it;
			}
			if ( it.gameObject.name == "SistemaDigestorio" ) {
				digestorio = it;
			}
		}

		// circulatorio default animation is beating
		circulatorio.GetComponent < Animation >().playAutomatically = true;
	}

	override public void ObjectWasSelected ( SelectableObject obj ) {
		// Unity's bool conversion is false for null or destroyed objects, so the first selection
		// skips the undo.
		if ( lastSelected ) {
			if ( lastSelected.name == circulatorio.name ) {
				circulatorio.SetTransparent( false );
			}
			if ( lastSelected.name == digestorio.name ) {
				digestorio.ShowDetail( false );
				digestorio.SetTransparent( false );
			}
		}
		if ( obj.name == circulatorio.name ) {
			circulatorio.SetTransparent( true );
		}
		if ( obj.name == digestorio.name ) {
			digestorio.SetTransparent( true );
			digestorio.ShowDetail( true );
		}
		lastSelected = obj;
	}
	
	override public void StepWasSelected ( string stepID ) {
		selectManager.UnhighlightAll();

		digestorio.SetTransparent( false );
		circulatorio.SetTransparent( false );
		digestorio.ShowDetail( false );

		if ( stepID == "Step1" ) {
			// start focus on the muscular system, not allowing the user to toggle stuff on with the animation bar
			muscular.showAnimationBar = false;
			selectManager.Select( muscular );
		}
		else if ( stepID == "Step2" ) {
			// start focus on the muscular system, not allowing the user to toggle stuff on with the animation bar
			muscular.showAnimationBar = false;
			selectManager.Select( muscular );
		}
		else if ( stepID == "Step3" ) {
			selectManager.Select( muscular );
			muscular.GetComponent < AnimatorControl >().PlayAnimationPart( "MusculoBiceps" );
		}
		else if ( stepID == "Step4" ) {
			selectManager.Select( muscular );
			// Steps 4 and 5 select muscular before the target system, then make the target
			// transparent directly. Step5 starts the digestive animation at normalized time 0.25.
			selectManager.Select( circulatorio );
			circulatorio.SetTransparent( true );
			circulatorio.GetComponent < AnimatorControl >().PlayAnimationPart( "batimento" );
		}
		else if ( stepID == "Step5" ) {
			selectManager.Select( muscular );
			selectManager.Select( digestorio );
			digestorio.SetTransparent( true );
			digestorio.ShowDetail( true );
			digestorio.GetComponent < AnimatorControl >().PlayAnimationAtNormalizedTime( 0.25f );
		}
		else if ( stepID == "Step6" ) {
			selectManager.Select( muscular );
		}
		else if ( stepID == "Step7" ) {
			selectManager.Select( muscular );
			muscular.GetComponent < AnimatorControl >().PlayAnimationPart( "Pulso01" );
			cameraHover.LookAtSelectableObject( GameObject.Find( "ContracaoMuscular" ).GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step8" ) {
			selectManager.Select( muscular );
		}
	}
}
