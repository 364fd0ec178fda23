/*
 * Drives the endocrine lesson. Each step clears the highlight on every objs entry, then selects
 * and colours the entries that step names, reaching each entry's SelectableObject through
 * GetComponent. Initialize only makes objs[0] transparent, and selections are ignored.
 */
using UnityEngine;

public class EndocrinoUniqueManager : UniqueLessonManager {
	/// <summary>
	/// Steps use indices 0 to 6, so at least seven entries are needed. Each entry needs a
	/// SelectableObject, or GetComponent returns null and the highlight call throws.
	/// </summary>
	public GameObject[] objs;

	override protected void Initialize () {
		objs[0].GetComponent < SelectableObject >().SetTransparent( true );
	}

	override public void ObjectWasSelected ( SelectableObject obj ) {
	}
	
	override public void StepWasSelected ( string stepID ) {
		Debug.Log( stepID );
		foreach ( GameObject it in objs ) {
			it.GetComponent < SelectableObject >().Highlight( false, "" );
		}
		
		// Steps 1 to 3 also call UnhighlightAll and select entry 6, but only Step1 colours it.
		if ( stepID == "Step1" ) {
			selectManager.UnhighlightAll();
			selectManager.Select( objs[6].GetComponent < SelectableObject >() );
			objs[6].GetComponent < SelectableObject >().Highlight( true, "yellow");
		}
		else if ( stepID == "Step2" ) {
			selectManager.UnhighlightAll();
			selectManager.Select( objs[6].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step3" ) {
			selectManager.UnhighlightAll();
			selectManager.Select( objs[6].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step4" ) {
			// Step4 shows all six colours at once. Later steps reuse the same colour per entry one
			// at a time; for example, entry 4 is red in both Step4 and Step8.
			selectManager.Select( objs[6].GetComponent < SelectableObject >() );
			objs[0].GetComponent < SelectableObject >().Highlight( true, "blue" );
			objs[1].GetComponent < SelectableObject >().Highlight( true, "purple" );
			objs[2].GetComponent < SelectableObject >().Highlight( true, "green" );
			objs[3].GetComponent < SelectableObject >().Highlight( true, "orange" );
			objs[4].GetComponent < SelectableObject >().Highlight( true, "red" );
			objs[5].GetComponent < SelectableObject >().Highlight( true, "yellow" );
		}
		else if ( stepID == "Step5" ) {
			objs[0].GetComponent < SelectableObject >().Highlight( true, "blue" );
			selectManager.Select( objs[0].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step6" ) {
			objs[5].GetComponent < SelectableObject >().Highlight( true, "yellow" );
			selectManager.Select( objs[5].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step7" ) {
			objs[5].GetComponent < SelectableObject >().Highlight( true, "yellow" );
			selectManager.Select( objs[5].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step8" ) {
			objs[4].GetComponent < SelectableObject >().Highlight( true, "red" );
			selectManager.Select( objs[4].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step9" ) {
			objs[1].GetComponent < SelectableObject >().Highlight( true, "purple" );
			selectManager.Select( objs[1].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step10" ) {
			objs[1].GetComponent < SelectableObject >().Highlight( true, "purple" );
			selectManager.Select( objs[1].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step11" ) {
			objs[2].GetComponent < SelectableObject >().Highlight( true, "green" );
			selectManager.Select( objs[2].GetComponent < SelectableObject >() );
		}
		else if ( stepID == "Step12" ) {
			objs[3].GetComponent < SelectableObject >().Highlight( true, "orange" );
			selectManager.Select( objs[3].GetComponent < SelectableObject >() );
		}
	}
}
