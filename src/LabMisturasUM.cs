/*
 * Drives one lesson scene: it sets camera limits, tracks the current step's selectable objects and
 * turns string commands into messages. Initialize configures the camera hover and may jump to a
 * start step. It then waits ten frames and two seconds before leaving the index page. Selecting a
 * step rebuilds the list that next and previous cycle through, and selecting an object may play
 * its animation or make the camera follow it. ExecuteUniqueAction is the common command router.
 * The L key, the magnifier buttons and slider changes all end in its
 * "SendMessage:name:method[:arg]" path to the named entries in messageObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LabMisturasUM : UniqueLessonManager {
	
	GameObject sceneCenter;		//posição do centro dos objetospara camera se alinhar
	
	public float cametaSensitivity = 1f;
	public float tweenTime = 0.2f;
	public bool snapCamera = true;
	public bool allowUnselect = true;
	public SelectableObject startCamera;

	/// <summary>
	/// Set from code by LockCamera, while cameraLocked is set in the inspector;
	/// ShouldLockCameraInput locks if either is true, and ResetCameraLock clears only this one.
	/// </summary>
	bool cameraLock;
	public bool cameraLocked;
	public bool playOnSelect;
	
	int currentObject;
	
	[System.Serializable]
	public class PartList {
		public List<ObjectStepManager> Parts = new List<ObjectStepManager>();
	}
	List<SelectableObject> currentObjects = new List<SelectableObject>();
	
	SelectableObject currentSelect;
	
	[System.Serializable]
	public class ObjectNameHolder {
		public string objectName;
		public GameObject gameObject;
	}
	public List<ObjectNameHolder> messageObjects = new List<ObjectNameHolder>();

	public bool lockCameraDrag;
	MessageHtmlHelper htmlHelper;

	RightSideHtmlsManager htmlDireito;


	public int startStep = -1;
	protected override void Initialize () {
		htmlHelper = HtmlManager.Instance.GetComponent<MessageHtmlHelper>();
		cameraHover.maxDist = 1.6f;
		cameraHover.SetTweenTime( tweenTime );
		CenterCamera ();
		// A drag sensitivity of zero stops the camera from being dragged.
		if ( lockCameraDrag ) cameraHover.SetDragSensitivity( 0 );

		// The bounds check means the default of -1, or any index past stepsSetup, starts on no
		// step.
		if ( startStep >= 0 && startStep < stepsSetup.Count ) 
			StepWasSelected( stepsSetup[ startStep ].stepID );

		StartCoroutine( InitialStep() );
	}

	IEnumerator InitialStep() {
		// Ten frames of waiting followed by two seconds of real time pass before the index page is
		// skipped.
		for ( int i = 0; i < 10; ++i )
			yield return null;

		yield return new WaitForSeconds(2);

		if ( htmlManager.IsShowingIndex() ) htmlManager.SelectNextStep();
	}

	public void LockCamera() {
		cameraLock = true;
	}

	public void LockCameraDrag() {
		lockCameraDrag = true;
	}

	public void ResetCameraLock() {
		lockCameraDrag = false;
		cameraLock = false;
	}

	//posicionando camera

	void CenterCamera() {
		sceneCenter = GameObject.Find ("SceneCenter");
		if ( sceneCenter == null ) sceneCenter = new GameObject("SceneCenter");
	}
	
	void Update() {
		if ( Input.GetKeyDown( KeyCode.L ) )
			ExecuteUniqueAction( "SendMessage:Lupa:Switch" );
	}
	
	//acoes ao escolher um objeto
	public override void ObjectWasSelected( SelectableObject obj ) {
		if ( obj == null ) return;
		
		// Clicking the already selected, non-default object again returns selection to
		// defaultSelect instead of reselecting it.
		if ( currentSelect == obj && currentSelect != defaultSelect && currentSelect != null && allowUnselect ) {
			selectManager.Select( defaultSelect );
			return;			
		}
		
		currentSelect = obj;

		if ( obj.showAnimationBar && playOnSelect ) obj.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0);
		
		if ( obj.cameraGuideForAnimation != null && obj.cameraTargetForAnimation != null ) {
			cameraHover.FollowAnimatedObject( obj.cameraGuideForAnimation, obj.cameraTargetForAnimation );
			obj.gameObject.SendMessage("Play",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//mostrar quais objetos mexer em cada step
	public override void StepWasSelected( string stepId ) {
		htmlHelper.DoneWithMessage();
		
		GetSelectables(stepId);
		SetupStep(stepId);

		// Fetched on each step selection, so MudarValorHtmlLateral and MudarValorSlider do nothing
		// until a step has been chosen.
		htmlDireito = htmlManager.GetComponent<RightSideHtmlsManager>();
	}

	public override bool ShouldLockCameraInput() {
		return cameraLock || cameraLocked;
	}
	
	public void SelectNextObject() {
		currentObject ++;
		SelectCurrentObject();
	}
	
	public void SelectPreviousObject() {
		currentObject--;
		SelectCurrentObject();
	}
	
	void SelectCurrentObject() {
		// Clamping keeps cycling at the ends: with 3 objects at index 2, next gives 3, which
		// clamps back to 2. An empty list clamps to -1, and the count check below stops it being
		// used as an index.
		currentObject = Mathf.Clamp( currentObject, 0, currentObjects.Count - 1 );
		
		if ( currentObjects.Count == 0 ) return;
		
		selectManager.Select( currentObjects[ currentObject ] );
	}
	
	void GetSelectables( string step ) {
		currentObjects = new List<SelectableObject>();
		List<GameObject> objects = GetStepObjects( step );
		
		foreach ( GameObject go in objects ) {
			if ( go == null ) continue;
			
			SelectableObject aux = go.GetComponent<SelectableObject>();
			
			if ( aux != null ) currentObjects.Add( aux );
		}
	}
	
	
	//mensagens recebidas pelo messenger e mandadas para objetos
	public override void ExecuteUniqueAction (string parameter) 
	{
		if ( parameter == "ActivateLupa" ) {
			
			PowerUI.Element elementOn = htmlManager.GetComponent<ObjectsControlHtmlsManager>().GetUI().document.getElementById( "elementOn" );
			PowerUI.Element elementOff = htmlManager.GetComponent<ObjectsControlHtmlsManager>().GetUI().document.getElementById( "elementOff" );
			
			elementOn.style.display = "none";
			elementOff.style.display = "block";
			
			// Both magnifier commands send the same Switch message, so only the shown and hidden
			// buttons differ between them.
			ExecuteUniqueAction( "SendMessage:Lupa:Switch" );
		}

		if ( parameter == "DeactivateLupa" ) {
			PowerUI.Element elementOn = htmlManager.GetComponent<ObjectsControlHtmlsManager>().GetUI().document.getElementById( "elementOn" );
			PowerUI.Element elementOff = htmlManager.GetComponent<ObjectsControlHtmlsManager>().GetUI().document.getElementById( "elementOff" );
			
			elementOn.style.display = "block";
			elementOff.style.display = "none";
			
			ExecuteUniqueAction( "SendMessage:Lupa:Switch" );
		}

		if ( parameter == "ShowReceita" ) {

			PowerUI.Element receita = htmlManager.GetComponent<SideHtmlContentManager>().GetWorldUI().document.getElementById("ReceitaBolo");
			PowerUI.Element receitaBtn = htmlManager.GetComponent<SideHtmlContentManager>().GetWorldUI().document.getElementById("ReceitaBoloBtn");

			receita.style.display = "block";
			receitaBtn.style.display = "none";
			// Only this command returns early; the magnifier commands fall through, but their
			// first part is not "SendMessage" so nothing more runs.
			return;
		}

		// For example, "SendMessage:Lupa:Switch" splits into three parts and calls Switch with no
		// argument on every entry named Lupa.
		string[] p = parameter.Split( new char[]{ ':' } );
		
		if ( p[0] == "SendMessage" ) {
			if ( p.Length < 3 ) return;
			
			foreach ( ObjectNameHolder onh in messageObjects ) {
				if ( onh.objectName == p[1] ) {
					// A fourth part is passed as a string argument; any other count from three up,
					// including five or more, sends without an argument.
					if ( p.Length == 4 ) {
						onh.gameObject.SendMessage( p[2], p[3], SendMessageOptions.DontRequireReceiver );
					} else {
						onh.gameObject.SendMessage( p[2], SendMessageOptions.DontRequireReceiver );
					}
					
				}
			}
		}
			
	}
	
	public override void ControlSliderValueChanged (string sliderID, float sliderValue) {
		// The float is formatted into text, so a value of 0.5 for a slider named Temp calls
		// ControlSlider with the string "0.5" on every entry named Temp.
		ExecuteUniqueAction( "SendMessage:" + sliderID + ":ControlSlider:" + sliderValue );
	}

	public void MudarValorHtmlLateral(string codigo, string valor)
	{
		if (htmlDireito != null)
			htmlDireito.GetUI().document.getElementById(codigo).innerHTML = valor;
	}

	public void MudarValorSlider(string codigo, float valor)
	{
		if (htmlDireito != null)
		{
			// Values are clamped to the 0 to 1 range before being passed to the slider.
			valor = Mathf.Clamp(valor, 0f, 1f);
			htmlDireito.SetSliderValue(codigo, valor);
		}
	}

}
