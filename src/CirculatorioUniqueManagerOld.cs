/*
 * Configures a circulatory-system scene for each lesson step. Initialize picks the heartbeat
 * marker texture by language, hides the marker, selects the whole system and sets thin outlines.
 * Each StepWasSelected first restores a baseline of meshes, highlights, camera limits, alveolus,
 * lungs and cube position, then applies that step's selection, highlight colours, detail view and
 * camera moves. ObjectWasSelected opens the animation menu for the whole system and toggles the
 * alveolus and vessel close-ups. Much of this relies on fixed indices into highlightables and on
 * scene objects found by name, so the scene's order and names must match.
 */
using UnityEngine;

public class CirculatorioUniqueManagerOld : UniqueLessonManager
{
	/// <summary>
	/// Found by name in Initialize rather than assigned in the inspector, so StepWasSelected
	/// depends on Initialize having run first.
	/// </summary>
	SelectableObject coracao;
	public Texture englishTexture;
	public Texture ptTexture;
	public Texture esTexture;
	public GameObject heartbeatMarkerFace;
	public GameObject[] markerPositions;
	public GameObject[] Meshes;
	public GameObject[] highlightables;
	public GameObject root;
	public AnimatorControl animRoot;
	public GameObject alveolo;
	public GameObject alveoloAnim;
	public GameObject alveoloCamPos;
	public GameObject vessels;
	public GameObject vesselsCamPos;
	public GameObject pulmoes;
	public GameObject globCube;
	public GameObject system;

	protected override void Initialize ()
	{
		// Any languageIndex other than 1 or 2 falls back to the English texture.
		if(GlobalSettings.languageIndex == 1) // pt-BR
			heartbeatMarkerFace.renderer.material.mainTexture = ptTexture;
		else if(GlobalSettings.languageIndex == 2) // es-ES
			heartbeatMarkerFace.renderer.material.mainTexture = esTexture;
		else // en-US
			heartbeatMarkerFace.renderer.material.mainTexture = englishTexture;

		selectManager.Hide (GameObject.Find ("MarcadorBatimento").GetComponent<SelectableObject> ());
		selectManager.Select (GameObject.Find ("Sistema_Circulatorio").GetComponent<SelectableObject> ());
		coracao = GameObject.Find ("Coracao").GetComponent<SelectableObject> ();

		// Sets the outline on indices 1 through 4 only. StepWasSelected indexes up to 12, so
		// highlightables needs at least thirteen entries.
		for(var i = 1; i < 5; i++)
		{
			foreach (var rend in highlightables[i].GetComponentsInChildren<Renderer>(true)) {
				rend.material.SetFloat ("_Outline", 0.0025f);
			}
		}
	}

	public override void ObjectWasSelected (SelectableObject obj)
	{
		if (obj.gameObject.name == "Sistema_Circulatorio") {
			animationManager.ShowAnimationMenu(obj.gameObject.GetComponent<AnimatorControl>());
			animationManager.PlayBtn ();
		}

		// Selecting the alveolus shows its close-up posed at 99% of its animation. Selecting
		// anything else hides it again, except objects whose name contains "Annotation", so
		// annotations can be picked without closing the close-up.
		if (obj.gameObject.name == "Alveolo")
		{
			alveolo.gameObject.SetActive(true);
			alveoloAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.99f);
		} else {
			if(!(obj.gameObject.name.Contains("Annotation"))) {
				alveolo.gameObject.SetActive(false);
			}
		}

		// The vessel close-up follows the same rule as the alveolus.
		if (obj.gameObject.name == "ZoomVessels") {
			vessels.gameObject.SetActive(true);
			vessels.GetComponent<AnimatorControl> ().PlayAnimationAtNormalizedTime (0.99f);
		} else {
			if(!(obj.gameObject.name.Contains("Annotation"))) {
				vessels.gameObject.SetActive(false);
			}
		}

	}
	
	public override void ExecuteUniqueAction (string name) {

	}

	public override void StepWasSelected (string stepID) {
		// The statements up to the step checks restore state left by any earlier step, so each
		// step starts from the same baseline whatever order steps are chosen in.
		print(stepID);
		foreach (var obj in Meshes) {
			obj.SetActive (true);
		}
		foreach (var obj in highlightables) {
			obj.GetComponent<SelectableObject>().Highlight(false, string.Empty);
		}
		coracao.minObservationDistance = 0.28f;
		cameraHover.minDist = 0.28f;
		animRoot.Play ();
		alveolo.gameObject.SetActive (false);
		highlightables [1].SetActive (true);
		highlightables [3].SetActive (true);
		highlightables [2].SetActive (true);
		highlightables [4].SetActive (true);
		pulmoes.SetActive(false);
		// Moving the cube to y -1000 puts it out of view. Step4 brings it back to a fixed height.
		globCube.transform.position = new Vector3(globCube.transform.position.x,-1000,globCube.transform.position.z);
		selectManager.Hide (heartbeatMarkerFace.transform.parent.gameObject.GetComponent<SelectableObject> ());
		// Step IDs not listed below keep only the baseline.
		if (stepID == "Step1") {
			selectManager.Select (system.GetComponent<SelectableObject>());
		} else if (stepID == "Step2") {
			selectManager.Select (system.GetComponent<SelectableObject>());
			coracao.ShowDetail(false);
			highlightables[0].GetComponent<SelectableObject>().Highlight(true, "blue");
			highlightables[1].GetComponent<SelectableObject>().Highlight(true, "green");
			highlightables[3].GetComponent<SelectableObject>().Highlight(true, "green");
			highlightables[2].GetComponent<SelectableObject>().Highlight(true, "green");
			highlightables[4].GetComponent<SelectableObject>().Highlight(true, "green");
		} else if (stepID == "Step3") {
			cameraHover.LookAtSelectableObject(coracao);
			coracao.ShowDetail(false);
			highlightables[0].GetComponent<SelectableObject>().Highlight(true, "blue");
		} else if (stepID == "Step4") {
			// Step4 shows the heart interior: the cube returns, the heart's detail view is turned
			// on at a closer minimum distance, the surrounding meshes are hidden and the root
			// animation restarts near its beginning.
			globCube.transform.position = new Vector3(globCube.transform.position.x,-0.2417311f,globCube.transform.position.z);
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
			foreach (var obj in Meshes) {
				obj.SetActive (false);
			}
			animRoot.PlayAnimationAtNormalizedTime(0.01f);
			highlightables[9].GetComponent<SelectableObject>().Highlight(true, "red");
			highlightables[10].GetComponent<SelectableObject>().Highlight(true, "red");
			highlightables[11].GetComponent<SelectableObject>().Highlight(true, "blue");
			highlightables[12].GetComponent<SelectableObject>().Highlight(true, "yellow");
		} else if (stepID == "Step5") {
			selectManager.Select (coracao);
		} else if (stepID == "Step6") {

			// Step6 and Step8 both show a close-up posed at 99% of its animation, select it and
			// move the camera to a fixed spot with distance limits between 0.35 and 1.
			alveolo.gameObject.SetActive (true);
			alveoloAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.99f);
			selectManager.Select (alveolo.GetComponent<SelectableObject>());
			alveolo.GetComponent<SelectableObject>().Highlight(true, "yellow");
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45f;
			cameraHover.minDist = 0.35f;
			cameraHover.MoveCameraToSpot(alveoloCamPos);
		} else if (stepID == "Step7") {
			cameraHover.LookAtSelectableObject (GameObject.Find ("Sistema_Circulatorio").GetComponent<SelectableObject> ());
		} else if (stepID == "Step8") {
			vessels.gameObject.SetActive(true);
			vessels.GetComponent<AnimatorControl> ().PlayAnimationAtNormalizedTime(0.99f);
			selectManager.Select (vessels.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45f;
			cameraHover.minDist = 0.35f;
			cameraHover.MoveCameraToSpot(vesselsCamPos);

		} else if (stepID == "Step9") {
			selectManager.Select (coracao);
		} else if (stepID == "Step10") {
			// Step10 colours the four vessel highlights, two blue and two red, and shows the
			// lungs.
			highlightables[1].GetComponent<SelectableObject>().Highlight(true, "blue");
			highlightables[3].GetComponent<SelectableObject>().Highlight(true, "blue");
			highlightables[2].GetComponent<SelectableObject>().Highlight(true, "red");
			highlightables[4].GetComponent<SelectableObject>().Highlight(true, "red");
			pulmoes.SetActive(true);
			coracao.ShowDetail(false);
			cameraHover.LookAtSelectableObject(GameObject.Find ("Sistema_Circulatorio").GetComponent<SelectableObject> ());

		} else if (stepID == "Step11")
		{
			// These objects are re-activated by the baseline at the start of the next step.
			highlightables[2].SetActive(false);
			highlightables[4].SetActive(false);
			coracao.ShowDetail(false);
			cameraHover.LookAtSelectableObject(GameObject.Find ("Sistema_Circulatorio").GetComponent<SelectableObject> ());
		}
		else if (stepID == "Step12") {
			highlightables[1].SetActive(false);
			highlightables[3].SetActive(false);
			pulmoes.SetActive(true);
			coracao.ShowDetail(true);
			cameraHover.LookAtSelectableObject (coracao);
		} else if (stepID == "Step13") {
			// Step13 and Step14 show the heartbeat marker, which the baseline hides on every other
			// step.
			selectManager.Show (heartbeatMarkerFace.transform.parent.gameObject.GetComponent<SelectableObject> ());
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
			foreach (var obj in Meshes) {
				obj.SetActive (true);
			}
		} else if (stepID == "Step14") {
			selectManager.Show (heartbeatMarkerFace.transform.parent.gameObject.GetComponent<SelectableObject> ());
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
			highlightables[5].GetComponent<SelectableObject>().Highlight(true, "green");
			highlightables[6].GetComponent<SelectableObject>().Highlight(true, "purple");
			highlightables[7].GetComponent<SelectableObject>().Highlight(true, "orange");
			highlightables[8].GetComponent<SelectableObject>().Highlight(true, "orange");
		} 

		else if (stepID == "Step15") {
			// Steps 15 to 17 all do the same thing: the heart's detail view at close range, with
			// the heart selected.
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
		} 


		else if (stepID == "Step16") {
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
		} 

		else if (stepID == "Step17") {
			coracao.minObservationDistance = 0.16f;
			coracao.ShowDetail(true);

			selectManager.Select (coracao);
		}
	}
}
