/*
 * Switches one lesson scene between a male part set and a female part set, each listed in an
 * inspector array and grouped under its own root object. Selecting a part that belongs to one list
 * activates that list's root and deactivates the other. StepWasSelected clears highlights on both
 * lists and makes maleObjs[3] and maleObjs[4] opaque. It then chooses which roots are active for
 * the step, calls selectManager.Show on each part of the active list, selects one object and
 * outlines parts in named colors. Steps 1 to 3 show both sets, steps 4 to 11 show only the male
 * set and steps 12 to 17 show only the female set.
 */
using UnityEngine;

public class ReprodutorUniqueManager : UniqueLessonManager {

	/// <summary>
	/// maleObjs is read up to index 8, so it needs at least 9 entries. femaleObjs is read up to
	/// index 5, so it needs at least 6. Each entry's SelectableObject is used without a null check.
	/// </summary>
	public GameObject[] maleObjs;
	public GameObject[] femaleObjs;
	public GameObject maleRoot;
	public GameObject femaleRoot;
    public GameObject bothOnScene;
	/// <summary>
	/// Only cameraPos[0] is used, by steps 1 to 3.
	/// </summary>
	public GameObject[] cameraPos;
	
	protected override void Initialize() {
		// The scene opens with bothOnScene selected, so bothOnScene must carry a SelectableObject.
		this.selectManager.Select(bothOnScene.GetComponent<SelectableObject>());
	}

	public override void ObjectWasSelected(SelectableObject obj) {
		// obj must not be null here, because its name is read immediately.
		Debug.Log(obj.name);
		// Array.IndexOf compares by reference and returns -1 when the object is absent. If an
		// object sits in both lists, both blocks run and the female root ends up active.
		if (System.Array.IndexOf(maleObjs, obj.gameObject) > -1) {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
		}
		if (System.Array.IndexOf(femaleObjs, obj.gameObject) > -1) {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
		}
	}

	public override void StepWasSelected (string stepID) {
		int lessonNumber = 0;
		int partNumber = 0;
		int realStepNumber = 0;
		
		Debug.Log("Lesson: " + lessonNumber + "; Part: " + partNumber + "; Step: " + realStepNumber);
        
		// Steps 4, 9 and 10 make these two parts see-through, so they are reset here before the
		// branch. Any later step that does not set them therefore shows them opaque.
		maleObjs[4].GetComponent<SelectableObject>().SetTransparent(false);
        maleObjs[3].GetComponent<SelectableObject>().SetTransparent(false);
        foreach (GameObject go in maleObjs) {
			go.GetComponent<SelectableObject>().Highlight(false, string.Empty);
		}
		foreach (GameObject go in femaleObjs) {
			go.GetComponent<SelectableObject>().Highlight(false, string.Empty);
		}

		// Steps 1 to 3 are identical: both roots active, every part shown, bothOnScene selected,
		// and the camera moved to cameraPos[0] with zoom limits 0.4 to 4 starting at distance 1.
		// Unmatched step IDs change only highlights and transparency, leaving roots and camera as
		// they were.
		if (stepID == "Step1") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(true);
			foreach (GameObject go in maleObjs) {
				// Each part goes through selectManager.Show, and this happens after its root has
				// been activated above.
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(bothOnScene.GetComponent<SelectableObject>());
            cameraHover.maxDist = 4F;
            cameraHover.distance = 1F;
            cameraHover.minDist = 0.4F;
            cameraHover.MoveCameraToSpot(cameraPos[0]);
		}
		else if (stepID == "Step2") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(true);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(bothOnScene.GetComponent<SelectableObject>());
            cameraHover.maxDist = 4F;
            cameraHover.distance = 1F;
            cameraHover.minDist = 0.4F;
            cameraHover.MoveCameraToSpot(cameraPos[0]);
		}
		else if (stepID == "Step3") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(true);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(bothOnScene.GetComponent<SelectableObject>());
            cameraHover.maxDist = 4F;
            cameraHover.distance = 1F;
            cameraHover.minDist = 0.4F;
            cameraHover.MoveCameraToSpot(cameraPos[0]);
		}
		else if (stepID == "Step4") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			// maleRoot itself must carry a SelectableObject to be selected here.
			selectManager.Select(maleRoot.GetComponent<SelectableObject>());
            // maleObjs[1], maleObjs[7] and maleObjs[8] get no outline in this step.
            maleObjs[0].GetComponent<SelectableObject>().Highlight(true, "red");
			maleObjs[2].GetComponent<SelectableObject>().Highlight(true, "yellow");
			maleObjs[3].GetComponent<SelectableObject>().Highlight(true, "blue");
			maleObjs[4].GetComponent<SelectableObject>().Highlight(true, "purple");
			maleObjs[5].GetComponent<SelectableObject>().Highlight(true, "green");
            maleObjs[3].GetComponent<SelectableObject>().SetTransparent(true);
            // This Highlight overload takes a Color: RGB (1, 0.2, 0), full red plus a little
            // green. Step9 outlines the same part with the named color "orange".
            maleObjs[6].GetComponent<SelectableObject>().Highlight(true, new Color(1, 0.2F, 0));
		}
		else if (stepID == "Step5") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			// Steps 5 to 11 each select a single male part and outline it, sometimes together with
			// neighbouring parts.
			selectManager.Select(maleObjs[2].GetComponent<SelectableObject>());
			maleObjs[2].GetComponent<SelectableObject>().Highlight(true, "yellow");
            maleObjs[7].GetComponent<SelectableObject>().Highlight(true, "blue");
            maleObjs[5].GetComponent<SelectableObject>().Highlight(true, "green");
		}
		else if (stepID == "Step6") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(maleObjs[5].GetComponent<SelectableObject>());
            maleObjs[5].GetComponent<SelectableObject>().Highlight(true, "green");
		}
		else if (stepID == "Step7") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(maleObjs[0].GetComponent<SelectableObject>());
            maleObjs[0].GetComponent<SelectableObject>().Highlight(true, "red");
		}
		else if (stepID == "Step8") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(maleObjs[3].GetComponent<SelectableObject>());
            maleObjs[3].GetComponent<SelectableObject>().Highlight(true, "blue");
		}
		else if (stepID == "Step9") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
            maleObjs[3].GetComponent<SelectableObject>().SetTransparent(true);
            maleObjs[6].GetComponent<SelectableObject>().Highlight(true, "orange");
			selectManager.Select(maleObjs[6].GetComponent<SelectableObject>());
		}
		else if (stepID == "Step10") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(maleObjs[1].GetComponent<SelectableObject>());
			maleObjs[1].GetComponent<SelectableObject>().Highlight(true, "green");
            maleObjs[8].GetComponent<SelectableObject>().Highlight(true, "blue");
            // Step10 makes both maleObjs[4] and maleObjs[3] see-through. The reset at the top
            // undoes both on the next step.
            maleObjs[4].GetComponent<SelectableObject>().SetTransparent(true);
            maleObjs[3].GetComponent<SelectableObject>().SetTransparent(true);
		}
		else if (stepID == "Step11") {
			maleRoot.SetActive(true);
			femaleRoot.SetActive(false);
			foreach (GameObject go in maleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(maleObjs[4].GetComponent<SelectableObject>());
            maleObjs[4].GetComponent<SelectableObject>().Highlight(true, "purple");
		}
		else if (stepID == "Step12") {
			// Steps 12 to 17 mirror the male steps on the female set. Step12 selects femaleRoot
			// and outlines five parts; steps 13 to 17 each select and outline one of those five.
			// femaleObjs[4] is never outlined.
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			// femaleRoot must carry a SelectableObject to be selected.
			selectManager.Select(femaleRoot.GetComponent<SelectableObject>());
			femaleObjs[3].GetComponent<SelectableObject>().Highlight(true, "yellow");
			femaleObjs[2].GetComponent<SelectableObject>().Highlight(true, "green");
			femaleObjs[1].GetComponent<SelectableObject>().Highlight(true, "red");
			femaleObjs[0].GetComponent<SelectableObject>().Highlight(true, "blue");
            femaleObjs[5].GetComponent<SelectableObject>().Highlight(true, "purple");
		}
		else if (stepID == "Step13") {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(femaleObjs[3].GetComponent<SelectableObject>());
			femaleObjs[3].GetComponent<SelectableObject>().Highlight(true, "yellow");
		}
		else if (stepID == "Step14") {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(femaleObjs[2].GetComponent<SelectableObject>());
			femaleObjs[2].GetComponent<SelectableObject>().Highlight(true, "green");
		}
		else if (stepID == "Step15") {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(femaleObjs[1].GetComponent<SelectableObject>());
			femaleObjs[1].GetComponent<SelectableObject>().Highlight(true, "red");
		}
		else if (stepID == "Step16") {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(femaleObjs[0].GetComponent<SelectableObject>());
			femaleObjs[0].GetComponent<SelectableObject>().Highlight(true, "blue");
		}
		else if (stepID == "Step17") {
			maleRoot.SetActive(false);
			femaleRoot.SetActive(true);
			foreach (GameObject go in femaleObjs) {
				selectManager.Show(go.GetComponent<SelectableObject>());
			}
			selectManager.Select(femaleObjs[5].GetComponent<SelectableObject>());
			femaleObjs[5].GetComponent<SelectableObject>().Highlight(true, "purple");
		}
	}
}
