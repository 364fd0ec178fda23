using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PowerUI;
using Input = UnityEngine.Input;

/// <summary>
/// Drives the workbench tutorial. Each selected step moves and resizes the focus panel, swaps its
/// material, and replaces the world UI html with that step's text for the current language.
/// </summary>
public class TutorialUniqueManager : UniqueLessonManager {

	public UIAnchor[] displacementAnchors;
	public float[] displacementValues;
	
	public GameObject panelPrefab;
	public GameObject panelParent;
	private GameObject myPanel;
	private UIAnchor myAnchor;
	private UIStretch myStretch;
	private int pixelDensity;
	private WorldUI myUI;

	private UIPlaceHTMLRendererArea contentArea;
	private UIPlaceHTMLRendererArea rightContentArea;

	public List<TutorialStepSetup> tutorialSteps;
	
	private int lastWidth = -1, lastHeight = -1;
	private int origTextFontSize = -1;
	private float refZOffset = -0.37f;
	
	public TutorialUniqueManager() {
		
	}
	
	// Use this for initialization
	protected override void Initialize () {
		contentArea = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		rightContentArea = ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		
		// Create the panels
		myPanel = (GameObject)GameObject.Instantiate(panelPrefab);
		// The panel is parented first and then reset to unit scale and zero local position, so it
		// always sits at the parent's origin whatever the prefab transform was.
		myPanel.transform.parent = panelParent.transform;
		myPanel.transform.localScale = Vector3.one;
		myPanel.transform.localPosition = Vector3.zero;
		
		// Set the new displacement values
		
		for(int i=0; i < displacementAnchors.Length; i++) {
			// Entries are paired by index, so displacementValues needs at least as many entries as
			// displacementAnchors.
			displacementAnchors[i].depthOffset = displacementValues[i];
		}

		
		// Create the UI Element
		myUI = new WorldUI("TutorialUI");
		myUI.Layer = LayerMask.NameToLayer("2D GUI");
		
		// Set the parent so it moves
		
		myUI.transform.parent = transform;
		
		// Add the z offset to the position of the UI
		myUI.transform.position = myPanel.gameObject.transform.position + myPanel.gameObject.transform.forward*refZOffset;
		
		// Calculate pixel density (how many pixels in in 1 unit on the ui) - Set it as a percentage of the height of the screen
		pixelDensity = Screen.height / 2;
		
		// Set both dimensions and resolution to make it crisp
		myUI.SetDimensions(Screen.width, Screen.height);
		// Density is half the screen height (integer division), so a 1080 pixel tall screen gives
		// 540 pixels per unit.
		myUI.SetResolution(pixelDensity, pixelDensity);
		myUI.SetDepthResolution(0.001f);
		myUI.TextFilterMode = FilterMode.Point;
		
		// Start and wait one frame to hide the html, so the positions are already set
		StartCoroutine(SendTopHeaderHtmlBack());
		
		StartCoroutine(SendLeftContentBack());
		
		// Get the anchor for setting new presets later on
		foreach(Transform child in myPanel.GetComponentsInChildren<Transform>(true)) {
			if(child.gameObject.name == "Center") {
				myAnchor = child.gameObject.GetComponent<UIAnchor>();
				myStretch = child.gameObject.GetComponent<UIStretch>();
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(myUI.gameObject.activeInHierarchy) {
			// This only runs when the window size changes. Selecting a step sets lastWidth to -1
			// so the next frame rescales the new html.
			if(lastWidth != Screen.width || lastHeight != Screen.height) {
				lastWidth = Screen.width;
				lastHeight = Screen.height;
				
				// Calculate pixel density (how many pixels in in 1 unit on the ui) - Set it as a percentage of the height of the screen
				pixelDensity = Screen.height / 2;
				
				// Set both dimensions and resolution to make it crisp
				myUI.SetDimensions(Screen.width, Screen.height);
				myUI.SetResolution(pixelDensity, pixelDensity);
				myUI.SetDepthResolution(0.001f);
				
				// The UI is moved back to the panel's current position, offset along its forward
				// axis by refZOffset.
				myUI.transform.position = myPanel.gameObject.transform.position + myPanel.gameObject.transform.forward*refZOffset;
				
				// Update texts sizes as well
				foreach (Element el in myUI.document.body.getElementsByTagName("div")) {
					if(el["class"] != null && el["class"] == "contentText") {
						// Font size scales with screen height against a 550 pixel reference. For
						// example, an original 20px at 1100 pixels tall becomes 40px.
						el.style.fontSize = "" + (int)((float)origTextFontSize * Screen.height / 550) + "px";
					}
					
					if(el["action"] != null && el["action"] != string.Empty) {
						// Only divs with a non-empty action attribute get the click handler, which
						// routes into ExecuteUniqueAction.
						el.OnMouseUp += ElementClicked;
					}
				}
				
				myUI.UpdateResolution();
			}
		}
		
		// Temporal fix for background html
		if(Input.GetKeyDown(KeyCode.H)) {
			foreach(Transform child in myPanel.GetComponentInChildren<Transform>()) {
				if(child.GetComponent<UITexture>() != null) {
					child.GetComponent<UITexture>().material.renderQueue = 3150; //Change queue so is inside pure 3d queue (2450 - 2999)
				}
			}
		}
	}
	
	/// <summary>
	/// Checks every 10 frames until TopHeaderHtml exists, then does the one-time setup and exits.
	/// If that object never appears, it keeps polling.
	/// </summary>
	IEnumerator SendTopHeaderHtmlBack () {
		while (true) {//until break declared
			for(int i = 0; i < 10; i++) {// wait 10 frames to make sure all html is loaded and rendered
				yield return null;
			}
			GameObject go = GameObject.Find("TopHeaderHtml");
			if(go != null) { //when we found the canvas
				htmlManager.SelectStepByID("initial"); // set the initial step
				// send everything to the back
				foreach(Transform t in go.GetComponentsInChildren<Transform>(true)) {
					if(t.gameObject.GetComponent<BoxCollider>() != null) {
						// Each collider center is moved 170 units along negative local forward.
						t.gameObject.GetComponent<BoxCollider>().center -= Vector3.forward * 170;
					}
				}
				
				// send special elements one step in the back so they dont get occluded by the focuses
				ReferenceManager.GetReference("TopNextLesson").GetComponent<UITexture>().material.renderQueue = 3152;
				ReferenceManager.GetReference("TopNextLesson").GetComponent<BoxCollider>().center -= Vector3.forward * 10f;
				ReferenceManager.GetReference("TopPrevLesson").GetComponent<UITexture>().material.renderQueue = 3152;
				displacementAnchors[0].gameObject.GetComponent<UITexture>().material.renderQueue = 3152;
				ReferenceManager.GetReference("TopPrevLesson").GetComponent<BoxCollider>().center -= Vector3.forward * 10f;
				
				ReferenceManager.GetReference("ContentBtn").GetComponent<BoxCollider>().center -= Vector3.forward * 170;
				
				// Disabling these colliders stops clicks on these buttons. No shown code enables
				// them again.
				ReferenceManager.GetReference("AnnotationBtn").GetComponent<BoxCollider>().enabled = false;
				ReferenceManager.GetReference("TextBtn").GetComponent<BoxCollider>().enabled = false;
				ReferenceManager.GetReference("OpenFileBtn").GetComponent<BoxCollider>().enabled = false;
				ReferenceManager.GetReference("SaveFileBtn").GetComponent<BoxCollider>().enabled = false;
				break; // end loop
			}
		}
	}
	
	/// <summary>
	/// Waits two frames so the renderers for the new html exist. It then raises them to queue 3152,
	/// the same queue as the header buttons.
	/// </summary>
	IEnumerator SendHtmlElementsForward() {
		yield return null;
		yield return null; // send forward on the second loop, so we are sure things are rendered
		
		foreach(Transform t in myUI.gameObject.GetComponentsInChildren<Transform>(true)) {
			if(t.renderer != null) {
				t.renderer.material.renderQueue = 3152; // Send it forward
			}
		}
	}
	
	/// <summary>
	/// Checks once per frame and only ends after the content area has reported a non-zero showing
	/// percentage and been hidden. Until that happens it keeps running.
	/// </summary>
	IEnumerator SendLeftContentBack() {
		while(true) {
			yield return null;
			if(contentArea.GetHtmlShowingPercentage() != 0.0f) { // hide immediately
				contentArea.HideHtml();
				yield break;
			}
		}
	}
	
	public override void StepWasSelected (string stepID) {
		// SetupStep runs before both areas are hidden and before the focus and html are rebuilt.
		SetupStep(stepID);
		
		// hide html if content was shown
		contentArea.HideHtml();
		rightContentArea.HideHtml();
		
		SetupFocusBackgroundAndHtml(stepID);
	}
	
	/// <summary>
	/// Every step whose ID matches is applied in list order, so a later duplicate wins. If no ID
	/// matches, the panel and html stay as they were. htmls must have an entry at
	/// GlobalSettings.languageIndex. Each match resets lastWidth to force a rescale in Update.
	/// </summary>
	private void SetupFocusBackgroundAndHtml(string stepName) {
		foreach(TutorialStepSetup step in tutorialSteps) {
			if(step.ID == stepName) {
				// Set the anchor 
				myAnchor.relativeOffset = step.anchorPos;
				myStretch.relativeSize = step.stretchSize;
				// Set the material
				myStretch.GetComponent<UITexture>().material = step.focusMaterial;
				// Set the html
				myUI.document.body.innerHTML = step.htmls[GlobalSettings.languageIndex].text;
				
				if(GlobalSettings.indiVersion) {
					// The element is only made visible here. When indiVersion is off, it keeps the
					// display its html gives it.
					Element dg=myUI.document.getElementById("ShowOnIndiOnly");
					if(dg != null) {
						dg.style.display="block";
					}
				}
				
				// Set layers for the ui text to make it overlap
				StartCoroutine(SendHtmlElementsForward());
				
				// Update zoom in the html
				if(origTextFontSize == -1) {
					
					foreach (Element el in myUI.document.body.getElementsByTagName("div")) {
						if(el["class"] != null && el["class"] == "contentText") {
							// Read only once, from the first contentText div of the first step
							// shown. The value must look like "20px", otherwise int.Parse throws.
							origTextFontSize = int.Parse(el.style.fontSize.Replace("px", string.Empty));
							break;
						}
					}
				}
				
				// Force an update
				lastWidth = -1;
			}
		}
	}
	
	public void ElementClicked(UIEvent myEvent) {
		ExecuteUniqueAction(myEvent.target["action"]);
	}
	
	/// <summary>
	/// Any action name loads scene build index 1; the name is not used.
	/// </summary>
	public override void ExecuteUniqueAction (string name) {
		Application.LoadLevel(1);
	}
}
