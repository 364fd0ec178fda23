/*
 * Drives the digestive-system lesson from object selections, cross-section changes and lesson
 * steps. Most scene objects are reached by their position in objs, and a few by name through
 * GameObject.Find. Initialize, and any selection of "SistemaDigestorio", turn on detail for the
 * same six named organs. CrossSectionHasChanged keeps the detail state of "Boca" in step with
 * "Lingua" and "Faringe". StepWasSelected first clears the highlights on "GlandulasSalivares" and
 * on every objs entry and hides teeth, then applies only what the chosen step lists, so no
 * highlight carries over from the previous step.
 */
using UnityEngine;

public class DigestorioUniqueManager : UniqueLessonManager {
	/// <summary>
	/// Steps address entries by index from 0 to 14, so the array needs at least 15 entries.
	/// Reordering it changes which object each step colours. Entry 12 is the one whose
	/// AnimatorControl plays every named animation part and that the camera returns to.
	/// </summary>
	public SelectableObject[] objs;
	/// <summary>
	/// Hidden at the start of every step and shown again only by Steps 3, 4 and 5.
	/// </summary>
	public GameObject teeth;

	public SelectableObject focusBack;
	
	/// <summary>
	/// Each name must belong to an active scene object, because GameObject.Find returns null
	/// otherwise and the chained GetComponent call then throws.
	/// </summary>
	override protected void Initialize () {
		GameObject.Find( "Estomago" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "IntestinoGrosso" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "Boca" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "Lingua" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "Faringe" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "Esofago" ).GetComponent < SelectableObject > ().ShowDetail( true );
		GameObject.Find( "GlandulasSalivares" ).GetComponent < SelectableObject > ().SetTransparent( true );
	}
	
	override public void ObjectWasSelected ( SelectableObject obj ) {
		if ( obj.gameObject.name == "SistemaDigestorio" ) {
			GameObject.Find( "Estomago" ).GetComponent < SelectableObject > ().ShowDetail( true );
			GameObject.Find( "IntestinoGrosso" ).GetComponent < SelectableObject > ().ShowDetail( true );
			GameObject.Find( "Boca" ).GetComponent < SelectableObject > ().ShowDetail( true );
			GameObject.Find( "Lingua" ).GetComponent < SelectableObject > ().ShowDetail( true );
			GameObject.Find( "Faringe" ).GetComponent < SelectableObject > ().ShowDetail( true );
			GameObject.Find( "Esofago" ).GetComponent < SelectableObject > ().ShowDetail( true );
		}
	}

	/// <summary>
	/// The links are one-way per branch: a Boca change drives Lingua and Faringe, a Lingua change
	/// drives only Boca, and a change to any other object does nothing.
	/// </summary>
	override public void CrossSectionHasChanged ( SelectableObject obj, bool showing ) {
		// show/hide some details when particular objects are updated
		if ( obj.gameObject.name == "Boca" ) {
			// ShowDetail is called only when the current state differs from showing; for example,
			// hiding the Boca cross-section while Lingua is already hidden makes no call on
			// Lingua.
			if ( GameObject.Find( "Lingua" ).GetComponent < SelectableObject > ().IsShowingDetail() != showing ) {
				GameObject.Find( "Lingua" ).GetComponent < SelectableObject > ().ShowDetail( showing );
			}
			if ( GameObject.Find( "Faringe" ).GetComponent < SelectableObject > ().IsShowingDetail() != showing ) {
				GameObject.Find( "Faringe" ).GetComponent < SelectableObject > ().ShowDetail( showing );
			}	
		}
		else if ( obj.gameObject.name == "Lingua" ) {
			if ( GameObject.Find( "Boca" ).GetComponent < SelectableObject > ().IsShowingDetail() != showing ) {
				GameObject.Find( "Boca" ).GetComponent < SelectableObject > ().ShowDetail( showing );
			}
		}
	}

	/// <summary>
	/// The reset below runs for every id. That includes ids with no branch (Step1, Step2, Step13,
	/// Step14, Step35) and the no-op Step8 and Step9, which therefore all end with no highlights
	/// and the teeth hidden.
	/// </summary>
	override public void StepWasSelected ( string stepID ) {
		Debug.Log( stepID );
		
		GameObject.Find( "GlandulasSalivares" ).GetComponent < SelectableObject > ().Highlight( false, "" );
		teeth.SetActive( false );
		foreach ( SelectableObject it in objs ) {
			it.Highlight( false, "" );
		}
		
		if ( stepID == "Step3" ) {
			objs[0].Highlight( true, "blue" );
			objs[1].Highlight( true, "blue" );
			objs[2].Highlight( true, "blue" );
			objs[3].Highlight( true, "blue" );
			objs[4].Highlight( true, "blue" );
			objs[5].Highlight( true, "blue" );
			objs[6].Highlight( true, "red" );	
			objs[7].Highlight( true, "red" );	
			// Step3 paints entries 0 to 5 blue and 6, 7, 9 and 10 red. Step4 gives entries 0 to 5
			// one colour each.
			objs[9].Highlight( true, "red" );	
			objs[10].Highlight( true, "red" );	
			cameraHover.LookAtSelectableObject( objs[12] );
			teeth.SetActive( true );
		}
		else if ( stepID == "Step4" ) {
			objs[1].Highlight( true, "red" );
			objs[2].Highlight( true, "green" );
			objs[3].Highlight( true, "blue" );
			objs[4].Highlight( true, "yellow" );
			objs[0].Highlight( true, "lightGreen" );
			objs[5].Highlight( true, "purple" );		
			cameraHover.LookAtSelectableObject( objs[12] );
			teeth.SetActive( true );
		}
		else if ( stepID == "Step5" ) {
			objs[10].Highlight( true, "blue" );
			objs[7].Highlight( true, "red" );
			objs[6].Highlight( true, "green" );	
			// No later step in this method turns detail back on for entry 2. FollowAnimatedObject
			// is called with nulls before the camera is aimed at focusBack.
			objs[2].GetComponent < SelectableObject > ().ShowDetail( false );
			cameraHover.FollowAnimatedObject( null, null );
			cameraHover.LookAtSelectableObject( focusBack );
			teeth.SetActive( true );
		}
		else if ( stepID == "Step6" ) {
			objs[11].Highlight( true, "blue" );
			objs[8].Highlight( true, "red" );
			// Every PlayAnimationPart call in this method follows a Select of entry 12.
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "AlimentoBoca" );
		}
		else if ( stepID == "Step7" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "Mastigacao" );
		}
		else if ( stepID == "Step8" || stepID == "Step9" ) {
			// do nothing, it should have been done in the previous step	
		}
		else if ( stepID == "Step10" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "Esofago" );
			objs[1].Highlight( true, "red" );
		}
		else if ( stepID == "Step11" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "Esofago2" );
			objs[2].Highlight( true, "green" );
		}
		else if ( stepID == "Step12" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "Estomago" );
			objs[4].Highlight( true, "yellow" );
		}
		else if ( stepID == "Step15" ) {
			objs[4].Highlight( true, "yellow" );
		}
		else if ( stepID == "Step16" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "FigadoPancreas" );
			objs[6].Highlight( true, "green" );
		}
		else if ( stepID == "Step17" ) {
			objs[6].Highlight( true, "green" );
		}
		else if ( stepID == "Step18" ) {
			objs[7].Highlight( true, "yellow" );
		}
		else if ( stepID == "Step19" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoDelgado" );
			objs[0].Highlight( true, "red" );
			objs[13].Highlight( true, "blue" );	
		}
		else if ( stepID == "Step20" ) {
			// Steps 20 to 23 all select entry 9 and differ only in the blue highlight. Steps 24 to
			// 26 select entry 0, and Steps 27 and 28 select entry 7.
			objs[14].Highlight( true, "blue" );
			selectManager.Select( objs[9] );
		}
		else if ( stepID == "Step21" ) {
			objs[13].Highlight( true, "blue" );
			selectManager.Select( objs[9] );
		}
		else if ( stepID == "Step22" ) {
			objs[9].Highlight( true, "blue" );
			selectManager.Select( objs[9] );
		}
		else if ( stepID == "Step23" ) {
			objs[9].Highlight( true, "blue" );
			selectManager.Select( objs[9] );
		}
		else if ( stepID == "Step24" ) {
			selectManager.Select( objs[0] );
		}
		else if ( stepID == "Step25" ) {
			selectManager.Select( objs[0] );
		}
		else if ( stepID == "Step26" ) {
			selectManager.Select( objs[0] );
		}
		else if ( stepID == "Step27" ) {
			objs[7].Highlight( true, "blue" );
			selectManager.Select( objs[7] );
		}
		else if ( stepID == "Step28" ) {	
			selectManager.Select( objs[7] );
		}
		else if ( stepID == "Step29" ) {
			// Steps 29 to 33 replay the same "IntestinoGrosso" part followed by DelayedPause.
			// Step34 plays it without DelayedPause.
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[12].GetComponent < AnimatorControl >().DelayedPause();
		}
		else if ( stepID == "Step30" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[12].GetComponent < AnimatorControl >().DelayedPause();
		}
		else if ( stepID == "Step31" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[12].GetComponent < AnimatorControl >().DelayedPause();
		}
		else if ( stepID == "Step32" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[12].GetComponent < AnimatorControl >().DelayedPause();
		}
		else if ( stepID == "Step33" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[12].GetComponent < AnimatorControl >().DelayedPause();
			objs[5].Highlight( true, "blue" );
		}
		else if ( stepID == "Step34" ) {
			selectManager.Select( objs[12] );
			objs[12].GetComponent < AnimatorControl >().PlayAnimationPart( "IntestinoGrosso" );
			objs[5].Highlight( true, "blue" );
		}
		else if ( stepID == "Step36" ) {
			cameraHover.LookAtSelectableObject( objs[12] );
		}
	}
}
