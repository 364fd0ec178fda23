/*
 * Drives the skeletal lesson. It frames the camera by moving a helper SelectableObject named
 * "gambiarra" in front of a camera spot and asking selectManager to focus it. Each step first
 * clears highlights on every objs entry, then may move the helper, colour entries or play a named
 * part on the AnimatorControl of esqueleto. Initialize must run before any step, because
 * MoveToSpot uses the helper it creates.
 */
using UnityEngine;

public class EsqueleticoUniqueManager : UniqueLessonManager {
	/// <summary>
	/// Steps index from 0 to 24, so 25 entries are needed, each carrying a SelectableObject.
	/// </summary>
	public GameObject[] objs;
	/// <summary>
	/// Only indices 0, 1, 4, 5 and 6 are used, so at least seven entries are needed. Steps 12 and
	/// 13 instead look up "CameraOmbro" and "CameraJoelho" by name.
	/// </summary>
	public GameObject[] cameras;

	public SelectableObject esqueleto;

	/// <summary>
	/// Replaced in Initialize by a newly created GameObject with an added SelectableObject, so any
	/// value assigned in the inspector is discarded.
	/// </summary>
	public SelectableObject gambiarra;

	override protected void Initialize () {
		gambiarra = ( new GameObject( "gambiarra" ) ).AddComponent < SelectableObject >();
	}

	override public void ObjectWasSelected ( SelectableObject obj ) {
	}

	override public void StepWasSelected ( string stepID ) {
		Debug.Log( stepID );
		foreach ( GameObject it in objs ) {
			it.GetComponent < SelectableObject >().Highlight( false, "" );
		}
		
		// The float passed to MoveToSpot is how far in front of the spot the helper sits, and it
		// differs per camera (0.75 for cameras[1], 2.0 for cameras[4]).
		if ( stepID == "Step1" ) {
			MoveToSpot( cameras[4], 2.0f );
			esqueleto.GetComponent < AnimatorControl >().PlayAnimationPart( "MusculoBiceps" );
		}
		else if ( stepID == "Step2" ) {
			MoveToSpot( cameras[6], 1.0f );
			objs[5].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[7].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[18].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[13].GetComponent < SelectableObject >().Highlight( true, "green" );
			objs[12].GetComponent < SelectableObject >().Highlight( true, "lightBlue" );
			objs[6].GetComponent < SelectableObject >().Highlight( true, "orange" );
			objs[21].GetComponent < SelectableObject >().Highlight( true, "purple" );
		}
		else if ( stepID == "Step3" ) {
			// Step3 focuses the skeleton itself rather than the helper.
			selectManager.Focus( esqueleto );
		}
		else if ( stepID == "Step4" ) {
			selectManager.Select( objs[24].GetComponent < SelectableObject >() );
			objs[24].GetComponent < SelectableObject >().Highlight( true, "purple" );
			MoveToSpot( cameras[1], 0.75f );
			esqueleto.GetComponent < AnimatorControl >().PlayAnimationPart( "Cotovelo" );
		}
		else if ( stepID == "Step5" ) {
			MoveToSpot( cameras[1], 0.75f );
		}
		else if ( stepID == "Step6" ) {
			// Step6 colours every entry from 0 to 23 red or blue. Step9 colours a subset with a
			// different red/blue split.
			MoveToSpot( cameras[6], 1.0f );
			objs[0].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[1].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[2].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[3].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[4].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[5].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[6].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[7].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[8].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[9].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[10].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[11].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[12].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[13].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[14].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[15].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[16].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[17].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[18].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[19].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[20].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[21].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[22].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[23].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[24].GetComponent < SelectableObject >().Highlight( false, "" );
		}
		else if ( stepID == "Step7" ) {
			MoveToSpot( cameras[0], 0.9f );
			esqueleto.GetComponent < AnimatorControl >().PlayAnimationPart( "Mandibula" );
		}
		else if ( stepID == "Step8" ) {
			MoveToSpot( cameras[5], 1.1f );
			objs[4].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[6].GetComponent < SelectableObject >().Highlight( true, "green" );
			objs[8].GetComponent < SelectableObject >().Highlight( true, "blue" );
		}
		else if ( stepID == "Step9" ) {
			MoveToSpot( cameras[6], 1.0f );
			objs[2].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[3].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[23].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[5].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[7].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[9].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[11].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[13].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[14].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[16].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[17].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[18].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[19].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[24].GetComponent < SelectableObject >().Highlight( false, "" );
		}
		else if ( stepID == "Step10" ) {
			MoveToSpot( cameras[5], 1.1f );
			objs[6].GetComponent < SelectableObject >().Highlight( true, "orange" );
		}
		else if ( stepID == "Step11" ) {
			MoveToSpot( cameras[5], 1.1f );
			objs[4].GetComponent < SelectableObject >().Highlight( true, "blue" );
		}
		else if ( stepID == "Step12" ) {
			// GameObject.Find returns null if no active object has this name, and MoveToSpot then
			// throws on spot.transform.
			MoveToSpot( GameObject.Find( "CameraOmbro" ), 1.1f );
			esqueleto.GetComponent < AnimatorControl >().PlayAnimationPart( "Ombro01" );
		}
		else if ( stepID == "Step13" ) {
			MoveToSpot( GameObject.Find( "CameraJoelho" ), 1.1f );
			esqueleto.GetComponent < AnimatorControl >().PlayAnimationPart( "Joelho" );
		}
	}
	
	/// <summary>
	/// Places the helper idealDist units along the spot's forward axis, turns it to face the spot,
	/// then focuses it. For a spot at (0, 1, 0) facing +Z with idealDist 2, the helper lands at (0,
	/// 1, 2) looking toward -Z.
	/// </summary>
	void MoveToSpot ( GameObject spot, float idealDist ) {
		gambiarra.gameObject.transform.position = ( spot.transform.position + ( idealDist * spot.transform.forward ) );
		gambiarra.transform.LookAt( spot.transform );
		selectManager.Focus( gambiarra );
	}
}
