/*
 * Drives the excretory lesson. Each step clears every highlights entry, hides highlights[0] detail
 * and deactivates zoomNefron, then focuses or selects an object and sets that step's colours,
 * detail and camera limits. Camera framing for Steps 1 and 2 uses the helper-object placement in
 * MoveToSpot.
 */
using UnityEngine;

public class ExcretorUniqueManager : UniqueLessonManager {
	/// <summary>
	/// Steps use indices 0, 1, 2 and 4, so at least five entries are needed; entry 3 is only ever
	/// cleared.
	/// </summary>
	public SelectableObject[] highlights;
	public SelectableObject sistemaExcretor;

	public GameObject camPos;
	public GameObject secondaryCamPos;

	public GameObject zoomNefron;

	/// <summary>
	/// Replaced in Initialize by a newly created object, so an inspector value is discarded.
	/// </summary>
	public SelectableObject gambiarra;

	override protected void Initialize () {
		gambiarra = ( new GameObject( "gambiarra" ) ).AddComponent < SelectableObject >();
	}
	
	override public void StepWasSelected ( string stepID ) {
		Debug.Log( stepID );

		foreach ( SelectableObject it in highlights ) {
			it.Highlight( false, "" );
		}
		highlights[0].ShowDetail( false );
		if ( zoomNefron.activeInHierarchy ){
			zoomNefron.SetActive( false );
		}
		
		if ( stepID == "Step1" ) {
			MoveToSpot( camPos, 1.0f );
		}
		else if ( stepID == "Step2" ) {
			highlights[0].Highlight( true, "green" );
			highlights[1].Highlight( true, "red" );
			highlights[2].Highlight( true, "blue" );
			highlights[4].Highlight( true, "blue" );
			MoveToSpot( camPos, 1.0f );
		}
		else if ( stepID == "Step3" ) {
			print( "HERE, setting active to true" );
			// Step3 reactivates zoomNefron, and the next step's reset deactivates it again.
			// Passing true below also enables renderers on children that are still inactive.
			zoomNefron.SetActive( true );
			
			selectManager.Select( zoomNefron.GetComponent < SelectableObject >());
			
			foreach ( Renderer it in zoomNefron.GetComponentsInChildren < Renderer >( true )){
				it.enabled = true;			
			}
			
			highlights [0].ShowDetail( true );
		}
		else if ( stepID == "Step4" ) {
			selectManager.Focus( highlights[0] );
			highlights[0].Highlight( true, "green" );
			highlights[0].ShowDetail( true );
			// These camera limits are not reset between steps. A step that sets none, such as
			// Step6, keeps whatever was set last: 0.15/0.6/0.2 after Steps 4, 5 and 9, or
			// 0.6/0.8/0.6 after Steps 11 and 12.
			cameraHover.minDist = 0.15f;
			cameraHover.maxDist = 0.6f;
			cameraHover.distance = 0.2f;
		}
		else if ( stepID == "Step5" ) {
			selectManager.Focus( highlights[0] );
			highlights[0].ShowDetail( true );
			cameraHover.MoveCameraToSpot( secondaryCamPos );
			cameraHover.minDist = 0.15f;
			cameraHover.maxDist = 0.6f;
			cameraHover.distance = 0.2f;
		}
		else if ( stepID == "Step6" ) {
			selectManager.Focus( highlights[2] );
			highlights[2].Highlight( true, "blue" );
		}
		else if ( stepID == "Step7" ) {
			selectManager.Focus( highlights[1] );
			highlights[1].Highlight( true, "red" );
		}
		else if ( stepID == "Step8" ) {
			selectManager.Focus( highlights[4] );
			highlights[4].Highlight( true, "yellow" );
		}
		else if ( stepID == "Step9" ) {
			selectManager.Focus( highlights[0] );
			highlights[0].ShowDetail( true );
			highlights[0].Highlight( true, "green" );
			cameraHover.minDist = 0.15f;
			cameraHover.maxDist = 0.6f;
			cameraHover.distance = 0.2f;
		}
		else if ( stepID == "Step10" ) {
			selectManager.Select( zoomNefron.GetComponent < SelectableObject >());
			
			foreach ( Renderer it in zoomNefron.GetComponentsInChildren < Renderer >()){
				it.enabled = true;			
			}
			
			highlights [0].ShowDetail( true );
		}
		else if ( stepID == "Step11" ) {
			selectManager.Focus( highlights[0] );
			cameraHover.MoveCameraToSpot( secondaryCamPos );
			highlights[0].ShowDetail( true );
			cameraHover.minDist = 0.6f;
			cameraHover.maxDist = 0.8f;
			cameraHover.distance = 0.6f;
		}
		else if ( stepID == "Step12" ) {
			selectManager.Focus( highlights[0] );
			cameraHover.MoveCameraToSpot( secondaryCamPos );
			highlights[0].ShowDetail( true );
			cameraHover.minDist = 0.6f;
			cameraHover.maxDist = 0.8f;
			cameraHover.distance = 0.6f;
		}
	}
	
	/// <summary>
	/// Puts the helper idealDist units along the spot's forward axis, turns it toward the spot and
	/// focuses it. With idealDist 1.0, it sits one unit in front of camPos.
	/// </summary>
	void MoveToSpot ( GameObject spot, float idealDist ) {
		gambiarra.gameObject.transform.position = ( spot.transform.position + ( idealDist * spot.transform.forward ) );
		gambiarra.transform.LookAt( spot.transform );
		selectManager.Focus( gambiarra );
	}
}
