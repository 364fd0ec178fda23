/*
 * Drives a step-based lesson by toggling, selecting and highlighting scene objects through the
 * inherited selectManager and cameraHover. StepWasSelected does the immediate work: it sets the
 * peleCorteGameObjects and linguaCorteGameObjects states, runs the base SetupStep and records
 * currStep. It then starts LateStepWasSelected, which waits 0.1 s and applies the step only if it
 * is still current. That delayed pass first resets shared state (skin, details, tongue material,
 * eye highlights), then runs one branch per step ID. ObjectWasSelected keeps lastSelected current,
 * and the Step6–14 branches read it to avoid re-showing and reselecting the peleCorteObjs group.
 */
using UnityEngine;
using System.Collections;

public class SensorialUniqueManager : UniqueLessonManager
{

    /// <summary>
    /// Indexed by position throughout. Every delayed step reads objs[10], and Step3 reads objs[12]
    /// and objs[14], so at least 11 entries are needed for any step and 15 for Step3.
    /// </summary>
    public SelectableObject[] objs;
    public GameObject skin;
	public GameObject eyeDetailCamPos;
	public SelectableObject eyeAnimation;
	public SelectableObject eyeImageFocus;
    public Material[] tongueMaterials; //DEFAULT e CORRETA
    public MeshRenderer tongue;
    /// <summary>
    /// Entry 0 stands for the whole group: ObjectWasSelected records it whenever any member is
    /// picked, and the Step6–14 branches show and select it. The branches read indices up to 6.
    /// </summary>
    public SelectableObject[] peleCorteObjs;
	/// <summary>
	/// Steps 37–42 use entries 0–5. Every delayed step switches all entries off before its branch
	/// runs.
	/// </summary>
	public GameObject[] eyeHighlights;
    /// <summary>
    /// Holds peleCorteObjs[0] whenever any member of that array was selected, and otherwise the
    /// selected object itself.
    /// </summary>
    SelectableObject lastSelected = null;
	public EarControl earControl;
	public TongueControl tongueControl;
    /// <summary>
    /// Most recent requested step. LateStepWasSelected compares against it to drop delayed runs
    /// that have gone stale.
    /// </summary>
    string currStep = string.Empty;

    public GameObject zoomPele;
    public GameObject zoomLingua;

    /// <summary>
    /// Entries 0–3 are switched on or off on every StepWasSelected call, so four entries are
    /// required.
    /// </summary>
    public GameObject[] peleCorteGameObjects;
    public GameObject[] linguaCorteGameObjects;

    protected override void Initialize()
    {}

    public override void ObjectWasSelected(SelectableObject obj)
    {
		// Selecting DetailSelOb leaves lastSelected untouched.
		if( obj.name.Equals("DetailSelOb") )
			return;

        // Picking Pele_Corte again right after Pele_Corte changes nothing.
        if (lastSelected && obj.name.Equals("Pele_Corte") && lastSelected.name.Equals("Pele_Corte"))
            return;

        // Any member of the group counts as a selection of entry 0, which is reactivated if it was
        // hidden. For example, picking peleCorteObjs[3] leaves lastSelected = peleCorteObjs[0].
        foreach (var item in this.peleCorteObjs)
        {
            if (obj == item)
            {
                if (!this.peleCorteObjs[0].gameObject.activeInHierarchy)
                {
                    this.peleCorteObjs[0].gameObject.SetActive(true);
                }

                this.lastSelected = this.peleCorteObjs[0];
                return;
            }
        }

        this.lastSelected = obj;
        // Annotation objects keep entry 0 visible, and any other outside selection hides it. The
        // array must be non-empty here, or the index throws.
        if( !obj.gameObject.name.Contains("Annotation") )
            this.peleCorteObjs[0].gameObject.SetActive(false);

        return;
    }

    public override void StepWasSelected(string stepID)
    {
        // Steps 6 through 14 keep peleCorteGameObjects[0] active, and every other ID turns it off.
        if (stepID == "Step6" || stepID == "Step7" || stepID == "Step8" || stepID == "Step9" || stepID == "Step10" ||
			stepID == "Step11" || stepID == "Step12" || stepID == "Step13" || stepID == "Step14")
        {
            this.peleCorteGameObjects[0].SetActive(true);
        }
        else
        {
            this.peleCorteGameObjects[0].SetActive(false);
        }

        // Entries 1–3 are active only during Step6.
        if (stepID == "Step6")
        {
            this.peleCorteGameObjects[1].SetActive(true);
            this.peleCorteGameObjects[2].SetActive(true);
            this.peleCorteGameObjects[3].SetActive(true);
        }
        else
        {
            this.peleCorteGameObjects[1].SetActive(false);
            this.peleCorteGameObjects[2].SetActive(false);
            this.peleCorteGameObjects[3].SetActive(false);
        }

        // The base setup runs at least 0.1 s before the delayed pass, so the coroutine's changes
        // are applied on top of it.
        this.SetupStep(stepID);
        // Only Step19 leaves linguaCorteGameObjects[0] as it was. Nothing in this class switches
        // it on.
        if (stepID != "Step19")
        {
            this.linguaCorteGameObjects[0].SetActive(false);
        }
        currStep = stepID;
        // Rapid step changes start several coroutines, but only the one whose ID still matches
        // currStep acts.
        StartCoroutine(this.LateStepWasSelected(0.1f, stepID));
    }
    /// <summary>
    /// Example: Step5 is requested at t=0 and Step6 at t=0.05. The Step5 run wakes at 0.1, finds
    /// currStep is Step6 and does nothing. The Step6 run wakes at 0.15 and applies its step.
    /// </summary>
    IEnumerator LateStepWasSelected(float wait, string stepID)
    {
        yield return new WaitForSeconds(wait);
        print(stepID);

        if (stepID.Equals(currStep))
        {
            // A shared reset runs before every step branch: skin on, details of objs 0 and 1
            // closed, default tongue material, all eye highlights off.
            skin.SetActive(true);

            objs[1].ShowDetail(false);
            objs[0].ShowDetail(false);
            tongue.material = tongueMaterials[0];
            foreach (var item in eyeHighlights)
            {
                item.SetActive(false);
            }

            // The ShowDetail(true) set by Step28 is undone here on the following step, but only
            // while objs[10] is active.
            if (objs[10].gameObject.activeInHierarchy)
            {
                objs[10].ShowDetail(false);

            }

            // Steps 9–14 only change the tween time here. Steps 6, 7, 8 and 19 skip this block
            // entirely and keep whatever visibility and highlights the previous step left.
            if (stepID == "Step9" || stepID == "Step10" || stepID == "Step11" || stepID == "Step12" || stepID == "Step13" || stepID == "Step14")
            {
                cameraHover.SetTweenTime(0.2f);
            }
            else if (stepID != "Step6" && stepID != "Step7" && stepID != "Step8" && stepID != "Step19")
            {
                // Every other ID, including IDs with no branch below, makes all objs entries
                // visible and unhighlighted and hides peleCorteObjs[0].
                foreach (var item in this.objs)
                {
                    selectManager.Show(item);
                    item.Highlight(false, string.Empty);
                }

                selectManager.Hide(peleCorteObjs[0]);
                cameraHover.SetTweenTime(0.2f);
                selectManager.Show(objs[3]);
            }

            // Step3 colours objs 0–4 and objs[14], then points the camera at objs[12].
            if (stepID == "Step3")
            {
                objs[0].Highlight(true, "red");
                objs[1].Highlight(true, "purple");
                objs[2].Highlight(true, "green");
                objs[3].Highlight(true, "blue");
                objs[4].Highlight(true, "yellow");
                objs[14].Highlight(true, "yellow");

                cameraHover.LookAtSelectableObject(objs[12]);
            }
            else if (stepID == "Step5")
            {
                // objs[3] was made visible by the shared block, so its blue highlight accompanies
                // the selection of objs[5].
                selectManager.Select(objs[5]);
                objs[3].Highlight(true, "blue");
            }
            else if (stepID == "Step6")
            {
                // Pattern shared by Steps 6–14: hide every active objs entry. Then, unless
                // lastSelected is named Pele_Corte, show and clear every peleCorteObjs entry and
                // show entry 0. Steps 6–9 also select entry 0.
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                    selectManager.Select(peleCorteObjs[0]);
                }

                // Step6 highlights six members at once with the same colours Steps 9–14 later give
                // them one at a time. For example, entry 1 is green again in Step9 and entry 5
                // purple in Step14.
                peleCorteObjs[1].Highlight(true, "green");
                peleCorteObjs[3].Highlight(true, "blue");
                peleCorteObjs[6].Highlight(true, new Color(1.0f, 0.5f, 0f));
                peleCorteObjs[4].Highlight(true, "yellow");
                peleCorteObjs[2].Highlight(true, "red");
                peleCorteObjs[5].Highlight(true, "purple");


                // Skin is hidden last, overriding the shared reset that turned it on.
                skin.SetActive(false);
            }
            else if (stepID == "Step7")
            {
                // Step7 and Step8 run only the shared pattern and highlight no member.
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                    selectManager.Select(peleCorteObjs[0]);
                }

                skin.SetActive(false);
            }
            else if (stepID == "Step8")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                    selectManager.Select(peleCorteObjs[0]);
                }

                skin.SetActive(false);
            }
            else if (stepID == "Step9")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                    selectManager.Select(peleCorteObjs[0]);
                }

                // Entry 1 is selected after entry 0, so it ends as the selected object.
                selectManager.Select(peleCorteObjs[1]);
                peleCorteObjs[1].Highlight(true, "green");

                skin.SetActive(false);
            }
            else if (stepID == "Step10")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                }

                // Steps 10–14 do not select entry 0 first. They select one member directly after
                // the group is shown.
                selectManager.Select(peleCorteObjs[3]);
                peleCorteObjs[3].Highlight(true, "blue");

                skin.SetActive(false);
            }
            else if (stepID == "Step11")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                }

                selectManager.Select(peleCorteObjs[6]);
                peleCorteObjs[6].Highlight(true, new Color(1.0f, 0.5f, 0f));

                skin.SetActive(false);
            }
            else if (stepID == "Step12")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                }

                selectManager.Select(peleCorteObjs[4]);
                peleCorteObjs[4].Highlight(true, "yellow");

                skin.SetActive(false);
            }
            else if (stepID == "Step13")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                }

                selectManager.Select(peleCorteObjs[2]);
                peleCorteObjs[2].Highlight(true, "red");

                skin.SetActive(false);
            }
            else if (stepID == "Step14")
            {
                foreach (var item in this.objs)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        selectManager.Hide(item);
                    }
                }

                if (!lastSelected || !lastSelected.name.Equals("Pele_Corte"))
                {
                    foreach (var item in this.peleCorteObjs)
                    {
                        selectManager.Show(item);
                        item.Highlight(false, string.Empty);
                    }

                    selectManager.Show(peleCorteObjs[0]);
                }

                selectManager.Select(peleCorteObjs[5]);
                peleCorteObjs[5].Highlight(true, "purple");

                skin.SetActive(false);
            }
            else if (stepID == "Step15")
            {
                // Steps 15–18 isolate objs[0] and differ only in skin visibility and tongue
                // material. Step16 keeps the default material already set by the reset, while
                // Steps 17 and 18 switch to entry 1.
                selectManager.ShowOnly(objs[0]);
                selectManager.Select(objs[0]);
                skin.SetActive(true);
            }
            else if (stepID == "Step16")
            {
                selectManager.ShowOnly(objs[0]);
                selectManager.Select(objs[0]);
                skin.SetActive(false);
                tongue.material = tongueMaterials[0];
            }
            else if (stepID == "Step17")
            {
                selectManager.ShowOnly(objs[0]);
                selectManager.Select(objs[0]);
                skin.SetActive(false);
                tongue.material = tongueMaterials[1];
            }
            else if (stepID == "Step18")
            {
                selectManager.ShowOnly(objs[0]);
                selectManager.Select(objs[0]);
                skin.SetActive(false);
                tongue.material = tongueMaterials[1];
            }
            else if (stepID == "Step19")
            {
                // Step19 only hides skin. Because the shared block is skipped for it, other
                // objects keep the state the previous step left.
                skin.SetActive(false);
            }
            else if (stepID == "Step20")
            {
				// Unlike Steps 21–23, Step20 selects objs[2] without ShowOnly, so everything the
				// shared block showed stays visible.
				selectManager.Select(objs[2]);
                skin.SetActive(true);
            }
            else if (stepID == "Step21")
            {
                selectManager.ShowOnly(objs[2]);
                selectManager.Select(objs[2]);
                objs[2].Highlight(true, "green");
                skin.SetActive(false);
            }
            else if (stepID == "Step22")
            {
                selectManager.ShowOnly(objs[2]);
                selectManager.Select(objs[2]);
                objs[2].Highlight(true, "green");
                skin.SetActive(false);
            }
            else if (stepID == "Step23")
            {
                selectManager.ShowOnly(objs[2]);
                selectManager.Select(objs[2]);
                objs[2].Highlight(true, "green");
                skin.SetActive(false);
            }
            else if (stepID == "Step24")
            {
                // Steps 24–34 isolate objs[4]. Steps 24–26 also show objs 6–9, and every one of
                // these steps asks earControl to show leftEar and middleEar.
                selectManager.ShowOnly(objs[4]);
                selectManager.Show(objs[6]);
                selectManager.Show(objs[7]);
                selectManager.Show(objs[8]);
                selectManager.Show(objs[9]);

                selectManager.Select(objs[4]);

                skin.SetActive(false);

				earControl.ShowEar(earControl.leftEar);
                earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step25")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Show(objs[6]);
                selectManager.Show(objs[7]);
                selectManager.Show(objs[8]);
                selectManager.Show(objs[9]);

                selectManager.Select(objs[4]);

                skin.SetActive(false);

				earControl.ShowEar(earControl.leftEar);
                earControl.ShowEar(earControl.middleEar);

                // Each highlight on an objs entry is paired with an earControl.leftEar entry in
                // the same colour. Steps 28 and 29 read leftEar[5], so leftEar needs at least six
                // entries.
                objs[8].Highlight(true, "blue");
                earControl.leftEar[0].GetComponent<SelectableObject>().Highlight(true, "blue");
				// middleEarObjects[0] is activated here, and nothing in this class deactivates it.
				earControl.middleEarObjects[0].gameObject.SetActive(true);
            }
            else if (stepID == "Step26")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Show(objs[6]);
                selectManager.Show(objs[7]);
                selectManager.Show(objs[8]);
                selectManager.Show(objs[9]);

                selectManager.Select(objs[4]);

                objs[6].Highlight(true, "yellow");
                objs[7].Highlight(true, "green");
                objs[9].Highlight(true, "red");

                skin.SetActive(false);

                earControl.leftEar[1].GetComponent<SelectableObject>().Highlight(true, "green");
                earControl.leftEar[2].GetComponent<SelectableObject>().Highlight(true, "red");
                earControl.leftEar[3].GetComponent<SelectableObject>().Highlight(true, "yellow");			
					
				earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step27")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Select(objs[11]);

                objs[11].Highlight(true, "yellow");

                skin.SetActive(false);

                // This class never restores minDist in its reset, so 0.05 carries into later steps
                // unless other code changes it.
                cameraHover.minDist = 0.05f;

                earControl.leftEar[4].GetComponent<SelectableObject>().Highlight(true, "yellow");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step28")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Select(objs[10]);

                objs[10].Highlight(true, "blue");
                skin.SetActive(false);

                // The detail opened here is closed by the shared reset at the start of the next
                // step.
                objs[10].ShowDetail(true);

                earControl.leftEar[5].GetComponent<SelectableObject>().Highlight(true, "blue");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step29")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Select(objs[4]);
                skin.SetActive(false);

                objs[6].Highlight(true, "red");
                objs[10].Highlight(true, "blue");
                skin.SetActive(false);

                earControl.leftEar[3].GetComponent<SelectableObject>().Highlight(true, "red");
                earControl.leftEar[5].GetComponent<SelectableObject>().Highlight(true, "blue");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step30")
            {
				selectManager.ShowOnly(objs[4]);

                selectManager.Select(objs[4]);

                // Steps 30, 31, 33 and 34 apply the same red highlight to objs[11] and leftEar[4].
                // Step32 highlights nothing.
                objs[11].Highlight(true, "red");
                skin.SetActive(false);

                earControl.leftEar[4].GetComponent<SelectableObject>().Highlight(true, "red");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step31")
            {
				selectManager.ShowOnly(objs[4]);
                selectManager.Select(objs[4]);

                objs[11].Highlight(true, "red");
                skin.SetActive(false);

                earControl.leftEar[4].GetComponent<SelectableObject>().Highlight(true, "red");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step32")
            {
				selectManager.ShowOnly(objs[4]);

                selectManager.Select(objs[4]);

                skin.SetActive(false);

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step33")
            {
				selectManager.ShowOnly(objs[4]);

                selectManager.Select(objs[4]);

                objs[11].Highlight(true, "red");
                skin.SetActive(false);

                earControl.leftEar[4].GetComponent<SelectableObject>().Highlight(true, "red");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
            else if (stepID == "Step34")
            {
                selectManager.ShowOnly(objs[4]);
                selectManager.Select(objs[4]);

                objs[11].Highlight(true, "red");
                skin.SetActive(false);

                earControl.leftEar[4].GetComponent<SelectableObject>().Highlight(true, "red");

                earControl.ShowEar(earControl.leftEar);
				earControl.ShowEar(earControl.middleEar);
            }
			else if (stepID == "Step35")
			{
				// Step35 keeps the full set shown by the shared block and shows skin. Step36
				// isolates objs[1] with skin hidden.
				selectManager.Select(objs[1]);
				objs[1].Highlight(true, "purple");

				objs[1].ShowDetail(false);
				skin.SetActive(true);
			}
			else if (stepID == "Step36")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].Highlight(true, "purple");

				objs[1].ShowDetail(false);
				skin.SetActive(false);
			}
			else if (stepID == "Step37")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				// Steps 37–42 share the close-up setup: detail open, camera minDist 0.05 and
				// distance 0.075, camera moved to eyeDetailCamPos.
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;

				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);

				// Step37 turns on eye highlights 1, 3, 4 and 5 together, using the colours Steps
				// 38, 39 and 41 later show separately. Steps 40 and 42 use entries 0 and 2.
				this.eyeHighlights[4].SetActive(true);
                // The colour is written to _OutlineColor on the highlight's material. The shared
                // reset only deactivates these objects and does not restore the colour.
                this.eyeHighlights[4].renderer.material.SetColor("_OutlineColor", new Color(0,0,1));
				this.eyeHighlights[3].SetActive(true);
                this.eyeHighlights[3].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
				this.eyeHighlights[5].SetActive(true);
                this.eyeHighlights[5].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
				this.eyeHighlights[1].SetActive(true);
                this.eyeHighlights[1].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 0));
			}
			else if (stepID == "Step38")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;
				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);

				this.eyeHighlights[4].SetActive(true);
                this.eyeHighlights[4].renderer.material.SetColor("_OutlineColor", new Color(0, 0, 1));
			}
			else if (stepID == "Step39")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;
				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);

				this.eyeHighlights[3].SetActive(true);
                this.eyeHighlights[3].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
				this.eyeHighlights[5].SetActive(true);
                this.eyeHighlights[5].renderer.material.SetColor("_OutlineColor", new Color(0, 1, 0));
			}
			else if (stepID == "Step40")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;
				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);
				
				this.eyeHighlights[0].SetActive(true);
                this.eyeHighlights[0].renderer.material.SetColor("_OutlineColor", new Color(1, 1, 0));
			}
			else if (stepID == "Step41")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;
				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);
				
				this.eyeHighlights[1].SetActive(true);
                this.eyeHighlights[1].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 0));
			}
			else if (stepID == "Step42")
			{
				selectManager.ShowOnly(this.objs[1]);
				selectManager.Select(objs[1]);
				objs[1].ShowDetail(true);

				cameraHover.minDist = 0.05f;
				cameraHover.distance = 0.075f;
				cameraHover.MoveCameraToSpot(eyeDetailCamPos);
				skin.SetActive(false);
				
				this.eyeHighlights[2].SetActive(true);
				this.eyeHighlights[2].renderer.material.SetColor("_OutlineColor", new Color(1, 0, 1));
			}
			else if (stepID == "Step43")
			{
				this.selectManager.ShowOnly(this.eyeAnimation);
				skin.SetActive(false);

				this.selectManager.Select(this.eyeAnimation);
				// Steps 43 and 44 isolate the same animated object, posed at normalized time 0.01
				// and 0.99 respectively. Step44 also aims the camera at eyeImageFocus, and both
				// steps need an AnimatorControl on eyeAnimation.
				this.eyeAnimation.gameObject.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.01f);
			}
			else if (stepID == "Step44")
			{
				this.selectManager.ShowOnly(this.eyeAnimation);
				skin.SetActive(false);

				this.selectManager.Select(this.eyeAnimation);
				this.cameraHover.LookAtSelectableObject(this.eyeImageFocus);
				this.eyeAnimation.gameObject.GetComponent<AnimatorControl>().PlayAnimationAtNormalizedTime(0.99f);
			}
        }
    }
}
