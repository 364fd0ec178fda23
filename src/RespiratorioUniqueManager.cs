/*
 * Stages one lesson scene per step and reacts to selections. Initialize caches the object named
 * "Pulmoes" as pulmao and starts the Sistema_Respiratorio animation. StepWasSelected makes pulmao
 * and objs[7] opaque, hides alveolo and clears every highlight, then applies the step's
 * transparency, outlines, selection and camera. ObjectWasSelected makes pulmao see-through for
 * Bronquios and shows the alveolo zoom for Alveolo.
 */
using UnityEngine;

public class RespiratorioUniqueManager : UniqueLessonManager {

	/// <summary>
	/// Stays null if no object under SceneObjects is named "Pulmoes". Both callbacks call
	/// SetTransparent on it without a check.
	/// </summary>
	private SelectableObject pulmao;
	public GameObject alveoloZoom;
	public SelectableObject alveolo;
	public GameObject alveoloCamPos;
	/// <summary>
	/// Read by fixed index up to 10, so it needs at least 11 entries.
	/// </summary>
	public SelectableObject[] objs;

	protected override void Initialize() {
		foreach (SelectableObject obj in GameObject.Find("SceneObjects").GetComponentsInChildren(typeof(SelectableObject), true)) {
			if (obj.gameObject.name == "Pulmoes") {
				pulmao = obj;	
			}
		}

		GameObject.Find ("Sistema_Respiratorio").GetComponent<AnimatorControl>().Play();
	}

	public override void ObjectWasSelected(SelectableObject obj) {
		// This transparency persists across later selections and is undone only by the next step's
		// reset.
		if (obj.gameObject.name == "Bronquios") {
			pulmao.SetTransparent(true);
		}

		// As in the step path, selecting Alveolo jumps the zoom animation to normalized time 0.99.
		// Selections named with "Annotation" keep the alveolo visible.
		if (obj.gameObject.name == "Alveolo") {
			alveolo.gameObject.SetActive(true);
			alveoloZoom.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.99F);
		} else if (!obj.gameObject.name.Contains("Annotation")) {
			alveolo.gameObject.SetActive(false);
		}
	}

	public override void StepWasSelected (string stepID) {
		pulmao.SetTransparent(false);
		objs[7].SetTransparent(false);
		alveolo.gameObject.SetActive(false);

		Debug.Log(stepID);

		foreach (SelectableObject obj in objs) {
			obj.Highlight(false, string.Empty);
		}

		if (stepID == "Step1") {
			GameObject sistRespiratorio = GameObject.Find ("Sistema_Respiratorio");
			selectManager.Select(sistRespiratorio.GetComponent<SelectableObject>());
			// ClampForever holds the current clip on its last frame once it ends, instead of
			// looping or rewinding.
			sistRespiratorio.GetComponent<AnimatorControl>().currentAnimation().wrapMode = WrapMode.ClampForever;
		}
		else if (stepID == "Step2") {
			pulmao.SetTransparent(true);
			objs[7].SetTransparent(true);
			objs[0].Highlight(true, "lightBlue");
			objs[1].Highlight(true, "yellow");
			objs[4].Highlight(true, "blue");
			objs[5].Highlight(true, "brown");
			objs[6].Highlight(true, "orange");
			objs[7].Highlight(true, "purple");
			objs[9].Highlight(true, "green");
			selectManager.Select(GameObject.Find ("Sistema_Respiratorio").GetComponent<SelectableObject>());
		}
		else if (stepID == "Step3") {
			objs[3].Highlight(true, "red");
			objs[4].Highlight(true, "blue");
			selectManager.Select(GameObject.Find ("Sistema_Respiratorio").GetComponent<SelectableObject>());
		}
		else if (stepID == "Step4") {
			objs[3].Highlight(true, "red");
			selectManager.Select(GameObject.Find ("Sistema_Respiratorio").GetComponent<SelectableObject>());
		}
		else if (stepID == "Step5") {
			objs[1].Highlight(true, "yellow");
			objs[9].Highlight(true, "green");
			cameraHover.LookAtSelectableObject(GameObject.Find("Boca").GetComponent<SelectableObject>());
		}
		else if (stepID == "Step6") {
			objs[7].SetTransparent(true);
			objs[6].Highlight(true, "blue");
			objs[7].Highlight(true, "red");
			objs[2].Highlight(true, "green");
			cameraHover.LookAtSelectableObject(GameObject.Find("Boca").GetComponent<SelectableObject>());
		}
		else if (stepID == "Step7") {
			pulmao.SetTransparent(true);
			selectManager.Select(pulmao);
			objs[5].Highlight(true, "red");
			objs[0].Highlight(true, "blue");
		}
		else if (stepID == "Step8") {
			objs[4].Highlight(true, "blue");
			selectManager.Select(pulmao);
		}
		else if (stepID == "Step9") {
			// Step9 shows the alveolo, starts alveoloZoom at the beginning of its clip (0.001) and
			// moves the camera to alveoloCamPos with zoom limits 0.6 to 1.5, starting at distance
			// 1.
			alveolo.gameObject.SetActive(true);
			pulmao.SetTransparent(true);
			alveoloZoom.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			selectManager.Select(alveolo);
			objs[8].Highlight(true, "orange");
			objs[10].Highlight(true, "green");
			cameraHover.maxDist = 1.5F;
			cameraHover.distance = 1F;
			cameraHover.minDist = 0.6F;
			cameraHover.MoveCameraToSpot(alveoloCamPos);
		}
		else {
				// Unmatched step IDs keep pulmao opaque and get only the reset above.
				pulmao.SetTransparent(false);
		}
	}
}
