/*
 * Sets up and restyles one lesson scene in response to the base lesson manager's two callbacks: a
 * step change and a user selection. Initialize must run first. It caches the scene object named
 * "Cerebro", thins the outline on objs[2]'s renderers and sets every clip in neu to normal forward
 * speed. StepWasSelected first clears what earlier steps may have left on screen and then applies
 * the look of the named step. ObjectWasSelected toggles cerebro's transparency and the neuron's
 * visibility based on the selected object's name.
 */
using UnityEngine;

public class NervosoUniqueManager : UniqueLessonManager {

	/// <summary>
	/// Assigned in the inspector and read by fixed index up to 13, so it needs at least 14 entries.
	/// Reordering it changes which object every step highlights, shows or selects.
	/// </summary>
	public SelectableObject[] objs;
	public GameObject neuron;
	public GameObject neuronAnim;
	public GameObject neuronCamPos;
	/// <summary>
	/// Only entries 1, 4 and 5 are switched on, in steps 3 to 6. Every entry is switched off at the
	/// start of each step.
	/// </summary>
	public GameObject[] neuronPartsHighlights;
	public SinapseControl sinapse;
	public Animation neu;

	/// <summary>
	/// Filled by name lookup in Initialize and stays null if nothing under SceneObjects is named
	/// "Cerebro". In that case the first selection fails when it calls SetTransparent.
	/// </summary>
	private SelectableObject cerebro;

	protected override void Initialize() {
		// Passing true also returns inactive children, so the lookup works even while the object
		// is hidden. If several objects share the name, the last one found wins.
		foreach (SelectableObject obj in GameObject.Find("SceneObjects").GetComponentsInChildren(typeof(SelectableObject), true)) {
			if (obj.gameObject.name == "Cerebro") {
				cerebro = obj;	
			}
		}

		// Renderer.material gives each renderer its own material instance, so the 0.0025 outline
		// width affects only objs[2]'s renderers.
		foreach (Renderer rend in objs[2].GetComponentsInChildren<Renderer>(true)) {
			rend.material.SetFloat("_Outline", 0.0025f);
		}

		// Enumerating an Animation component yields one AnimationState per clip. A speed of 1
		// plays each clip forward at its authored rate.
		foreach (AnimationState state in neu) {
			state.speed = 1;
		}
	}

	public override void ObjectWasSelected(SelectableObject obj) {
		if (obj == null) return;

		print (obj.name);

		// Selecting one of these four names makes cerebro see-through. Any other non-null
		// selection, including annotations, makes it opaque again.
		if (obj.gameObject.name == "Cerebelo" || obj.gameObject.name == "Medula" || obj.gameObject.name == "AmigdalaCerebral" || obj.gameObject.name == "Bulbo") {
			cerebro.SetTransparent(true);
		} else {
			cerebro.SetTransparent(false);
		}

		// ZoomNeuron shows the neuron and starts its animation at normalized time 0.99, near the
		// end of the clip. A selection whose name contains "Annotation" leaves the neuron as it
		// is, so clicking a label does not hide it.
		if (obj.gameObject.name == "ZoomNeuron") {
			neuron.gameObject.SetActive(true);
			neuron.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.99F);
		} else if (!obj.gameObject.name.Contains("Annotation")) {
			neuron.gameObject.SetActive(false);
		}
	}

	public override void StepWasSelected(string stepID) {
		Debug.Log (stepID);
		
		// Reset phase: every branch below assumes highlights are off, objs[0] is opaque without
		// detail, and neuron, objs[8] and objs[11] are hidden.
		foreach (GameObject go in neuronPartsHighlights) {
			go.SetActive(false);
		}

		foreach (SelectableObject obj in objs) {
			obj.Highlight(false, string.Empty);
		}
		objs[0].GetComponent<SelectableObject>().SetTransparent(false);
		objs[0].GetComponent<SelectableObject>().ShowDetail(false);

		neuron.gameObject.SetActive(false);
		objs[8].gameObject.SetActive(false);

		// Clears the selection before objs[11] is deactivated, so the select manager is never left
		// holding a hidden object.
		if (this.selectManager.GetSelected() == objs[11]) {
			this.selectManager.Select(null);
		}
		objs[11].gameObject.SetActive(false);

		// Step8 is the only step that shows the sinapse. It hides objs[12] and objs[13], then
		// selects sinapse and plays it. Every other step re-enables those two and hides sinapse
		// again.
		if (stepID == "Step8") {
			neuron.gameObject.SetActive(false);
			objs[12].gameObject.SetActive(false);
			objs[13].gameObject.SetActive(false);

			sinapse.gameObject.SetActive(true);
			selectManager.Select(sinapse.GetComponent<SelectableObject>());
			sinapse.PlayAnim();
		} else {
			if (objs[12].gameObject.activeInHierarchy == false) objs[12].gameObject.SetActive(true);
			if (objs[13].gameObject.activeInHierarchy == false) objs[13].gameObject.SetActive(true);
			if (sinapse.gameObject.activeInHierarchy == true) sinapse.gameObject.SetActive(false);
		}

		if (stepID == "Step1") {
			cameraHover.LookAtSelectableObject(GameObject.Find("Sistema_Nervoso").GetComponent<SelectableObject>());
		} else if (stepID == "Step2") {
			objs[0].Highlight(true, "blue");
			objs[1].Highlight(true, "blue");
			objs[2].Highlight(true, "red");
			objs[3].Highlight(true, "blue");
			objs[4].Highlight(true, "blue");
			objs[7].Highlight(true, "blue");
			cameraHover.LookAtSelectableObject(GameObject.Find("Sistema_Nervoso").GetComponent<SelectableObject>());
		} else if (stepID == "Step3") {
			// Steps 3 to 7 share one pattern: show the neuron, start neuronAnim at normalized time
			// 0.001 (the start of its clip), select the neuron, set the camera zoom limits and
			// move the camera to neuronCamPos. Step3 uses distance 0.7 and outlines parts 1, 4 and
			// 5 together. Steps 4 to 6 use distance 0.45 and outline one part each.
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			// The starting distance must lie between minDist and maxDist; 0.7 lies between 0.35
			// and 1. Nothing in this method restores the wider limits when a later step leaves the
			// neuron.
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.7F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
			neuronPartsHighlights[1].SetActive(true);
			// Colors are RGB from 0 to 1: part 1 is outlined blue (0,0,1), part 4 green (0,1,0)
			// and part 5 red (1,0,0). Steps 4 to 6 reuse the same color for each part.
			neuronPartsHighlights[1].renderer.material.SetColor("_OutlineColor", new Color(0, 0, 1));
			neuronPartsHighlights[4].SetActive(true);
			neuronPartsHighlights[4].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
			neuronPartsHighlights[5].SetActive(true);
			neuronPartsHighlights[5].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 0));
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.7F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
			neuronPartsHighlights[1].SetActive(true);
			neuronPartsHighlights[1].renderer.material.SetColor("_OutlineColor", new Color(0, 0, 1));
			neuronPartsHighlights[4].SetActive(true);
			neuronPartsHighlights[4].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
			neuronPartsHighlights[5].SetActive(true);
			neuronPartsHighlights[5].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 0));
		} else if (stepID == "Step4") {
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
			neuronPartsHighlights[4].SetActive(true);
			neuronPartsHighlights[4].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
		} else if (stepID == "Step5") {
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
			neuronPartsHighlights[5].SetActive(true);
			neuronPartsHighlights[5].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 0));
		} else if (stepID == "Step6") {
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
			neuronPartsHighlights[1].SetActive(true);
			neuronPartsHighlights[1].renderer.material.SetColor("_OutlineColor", new Color(0, 0, 1));
		} else if (stepID == "Step7") {
			neuron.gameObject.SetActive(true);
			neuronAnim.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.001F);
			this.selectManager.Select(neuron.GetComponent<SelectableObject>());
			cameraHover.maxDist = 1;
			cameraHover.distance = 0.45F;
			cameraHover.minDist = 0.35F;
			cameraHover.MoveCameraToSpot(neuronCamPos);
		} else if (stepID == "Step9") {
			// Steps 9 to 20 work on objs[0], usually made see-through with inner parts outlined.
			// The reset at the top makes it opaque again and hides its detail on the next step.
			this.selectManager.Select(objs[0]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[0].GetComponent<SelectableObject>().Highlight(true, "blue");
			objs[3].GetComponent<SelectableObject>().Highlight(true, "purple");
			objs[7].GetComponent<SelectableObject>().Highlight(true, "yellow");
			objs[5].GetComponent<SelectableObject>().Highlight(true, "green");
			objs[6].GetComponent<SelectableObject>().Highlight(true, "red");
			cameraHover.LookAtSelectableObject(objs[3]);
		} else if (stepID == "Step10") {
			this.selectManager.Select(objs[0]);
			objs[0].GetComponent<SelectableObject>().ShowDetail(true);
			cameraHover.LookAtSelectableObject(GameObject.Find("Cerebelo").GetComponent<SelectableObject>());
			// objs[8] is visible only during Step10; the reset phase hides it again when the step
			// changes.
			objs[8].gameObject.SetActive(true);
		} else if (stepID == "Step11") {
			this.selectManager.Select(objs[0]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[0].GetComponent<SelectableObject>().Highlight(true, "blue");
			objs[9].GetComponent<SelectableObject>().Highlight(true, "red");
			objs[10].GetComponent<SelectableObject>().Highlight(true, "red");
		} else if (stepID == "Step12") {
			this.selectManager.Select(objs[0]);
			this.selectManager.Select(objs[5]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[5].GetComponent<SelectableObject>().Highlight(true, "green");
		} else if (stepID == "Step13") {
			this.selectManager.Select(objs[6]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[6].GetComponent<SelectableObject>().Highlight(true, "red");
		} else if (stepID == "Step14") {
			this.selectManager.Select(objs[4]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[3].GetComponent<SelectableObject>().Highlight(true, "purple");
		} else if (stepID == "Step15") {
			this.selectManager.Select(objs[4]);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[7].GetComponent<SelectableObject>().Highlight(true, "yellow");
		} else if (stepID == "Step16") {
			objs[0].GetComponent<SelectableObject>().ShowDetail(true);
			cameraHover.LookAtSelectableObject(GameObject.Find("Cerebelo").GetComponent<SelectableObject>());
			cameraHover.LookAtSelectableObject(objs[3]);
		} else if (stepID == "Step17") {
			objs[0].GetComponent<SelectableObject>().ShowDetail(true);
			cameraHover.LookAtSelectableObject(GameObject.Find("Cerebelo").GetComponent<SelectableObject>());
			cameraHover.LookAtSelectableObject(objs[3]);
		} else if (stepID == "Step18") {
			// objs[11] is activated before it is selected. The reset at the top deselects and
			// hides it on the next step.
			objs[11].gameObject.SetActive(true);
			this.selectManager.Select(objs[11]);
			cameraHover.LookAtSelectableObject(GameObject.Find("LateralEsquerda").GetComponent<SelectableObject>());
		} else if (stepID == "Step19") {
			this.selectManager.Select(objs[0]);
			objs[0].GetComponent<SelectableObject>().ShowDetail(true);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[9].GetComponent<SelectableObject>().Highlight(true, "green");
			cameraHover.LookAtSelectableObject(GameObject.Find("Cerebelo").GetComponent<SelectableObject>());
		} else if (stepID == "Step20") {
			this.selectManager.Select(objs[0]);
			objs[0].GetComponent<SelectableObject>().ShowDetail(true);
			objs[0].GetComponent<SelectableObject>().SetTransparent(true);
			objs[10].GetComponent<SelectableObject>().Highlight(true, "green");
			cameraHover.LookAtSelectableObject(GameObject.Find("Cerebelo").GetComponent<SelectableObject>());
		} else if (stepID == "Step21") {
			cameraHover.LookAtSelectableObject(objs[1]);
			objs[1].GetComponent<SelectableObject>().Highlight(true, "green");
		} else if (stepID == "Step23") {
			// Step IDs not matched here, such as Step22, get only the reset phase, with no
			// selection or camera move.
			this.selectManager.Select(objs[2]);
		}
	}
}
