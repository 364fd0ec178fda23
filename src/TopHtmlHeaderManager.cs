/*
 * Lays out a horizontal HTML header of lesson tags and part/step blocks drawn by a PowerUI
 * WorldUI, and builds one floating plane per lesson tag and per part tag. Init must run first;
 * every other method reads the UI, the placer and the plane list it stores. ForceHeaderUpdate
 * sizes the UI, scales fonts and paddings from the placer's on-screen height, waits two frames for
 * layout, then fixes widths from computed sizes and resizes each plane. SetUpMobilePlanes clones
 * the header document per tag, strips all but that tag, and links the planes through nextInLine
 * and firstInLine. Clicks on cloned tags go to HtmlManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopHtmlHeaderManager : MonoBehaviour
{
	/// <summary>
	/// Created empty by Init and filled by SetUpMobilePlanes; ForceHeaderUpdate resizes each entry
	/// after a layout change.
	/// </summary>
	private List<TopHtmlMobilePlane> mobilePlanes;
	private TopHtmlPlacer topArea;
	private HtmlManager htmlManager;
	private PowerUI.WorldUI topUI;

	/// <summary>
	/// ForceHeaderUpdate overwrites this with half the screen height before use, e.g. 1080 → 540.
	/// </summary>
	private int pixelDensity = 800;
	/// <summary>
	/// Negative, so the header UI is moved against the placer's forward axis.
	/// </summary>
	private float refZOffset = -0.05f;

	//percent of screen width that lesson tags take at most
	private float lessonMaximumWidthPercentage = 0.33f;

	/// <summary>
	/// htmlManager is taken from this same GameObject, so the click forwarders need an HtmlManager
	/// component here.
	/// </summary>
	public void Init(PowerUI.WorldUI headerUI, TopHtmlPlacer topPlacer)
	{
		topUI = headerUI;
		topArea = topPlacer;
		mobilePlanes = new List<TopHtmlMobilePlane>();
		htmlManager = gameObject.GetComponent<HtmlManager>();
	}

	/// <summary>
	/// Coroutine; the order matters: fonts and paddings are set first, two frames let PowerUI lay
	/// them out, and only then are Computed widths read. tightFit chooses content-based widths over
	/// fixed ones.
	/// </summary>
	public IEnumerator ForceHeaderUpdate(int waitFrames, int newWidth, int newHeight,bool tightFit)
	{
		// Skips waitFrames frames; zero or less skips none.
		for (int i=0;i<waitFrames;i++)
			yield return null;

		// Resolution follows the screen, e.g. Screen.height 900 → 450 in both directions.
		pixelDensity = Screen.height/2;

		//actual stuff
		topUI.SetResolution(pixelDensity, pixelDensity);
		topUI.SetDimensions(newWidth, newHeight);
		// Places the UI at the placer position shifted by refZOffset along the placer's forward
		// axis.
		topUI.transform.position = topArea.gameObject.transform.position + topArea.gameObject.transform.forward*refZOffset;

		topUI.UpdateResolution();

		SetFontSizeForHeaderMenu();

		// Two frames so the new font and padding values are laid out before FixSizesOfHeaderMenu
		// reads Computed widths.
		yield return null;
		yield return null;

		FixSizesOfHeaderMenu(tightFit, newWidth);

		// Runs last because each plane copies sizes from header elements resized above.
		foreach (TopHtmlMobilePlane topPlane in mobilePlanes)
			topPlane.RecalculateSize();
	}



	/// <summary>
	/// All sizes scale with the placer's on-screen height. Example with height 85: paddingH =
	/// round(85/4.25) = 20, paddingV = round(85/5.6666) = 15, paddingHOnBorder = 10,
	/// paddingVOnBorder = 5.
	/// </summary>
	public void SetFontSizeForHeaderMenu()
	{
		//Set up font sizes
		float baseMenuHeight = topArea.GetScreenRenderRect().height;
		int paddingH = Mathf.RoundToInt(baseMenuHeight / (17.0f / 4.0f));
		int paddingV = Mathf.RoundToInt(baseMenuHeight / 5.6666f);
		int paddingHOnBorder = Mathf.RoundToInt(baseMenuHeight / 8.5f);
		int paddingVOnBorder = Mathf.RoundToInt(baseMenuHeight / (17.0f));

		// Classes are matched by exact string equality, so only elements whose class attribute is
		// exactly one of these names are styled.
		foreach (PowerUI.Element div in topUI.document.body.getElementsByTagName("div"))
		{
			if (div["class"] != null)
			{
				if (div["class"] == "lessonHeader")
				{
					// With height 85 the font is round(85/2.2368) = 38px; padding is zero top and
					// bottom with paddingHOnBorder left and right.
					div.style.fontSize = "" + Mathf.RoundToInt(baseMenuHeight / 2.2368f) + "px";
					div.style.padding = "" + 0 + "px " + paddingHOnBorder + "px " + 0 + "px " + paddingHOnBorder + "px";
				}
				else if (div["class"] == "lessonPartStepCombinedTop")
				{
					// With height 85 this gives 20px, the same value as paddingH.
					div.style.fontSize = "" + Mathf.RoundToInt(baseMenuHeight / (17.0f / 4.0f)) + "px";
					div.style.padding = "" + paddingV + "px " + paddingH + "px " + paddingVOnBorder + "px " + paddingH + "px";
					div.innerHTML = div.innerHTML;
				}
				else if (div["class"] == "lessonStepHeader")
				{
					// With height 85 this gives round(85/3.0357) = 28px.
					div.style.fontSize = "" + Mathf.RoundToInt(baseMenuHeight / 3.0357f) + "px";
					div.style.padding = "" + paddingHOnBorder + "px " + paddingH + "px " + paddingVOnBorder + "px " + paddingH + "px";
					div.innerHTML = div.innerHTML;
				}
			}
		}

		// Number spans get 70% of their tag's font size: with height 85, lessonHeaderNumber is
		// round(59.5/2.2368) = 27px and lessonPartStepCombinedTopNumber is 14px.
		foreach (PowerUI.Element span in topUI.document.body.getElementsByTagName("span"))
		{
			if (span["class"] != null)
			{
				if (span["class"] == "lessonHeaderNumber")
				{
					span.style.fontSize = "" + Mathf.RoundToInt(baseMenuHeight * 0.7f / 2.2368f) + "px";
				}
				else if (span["class"] == "lessonPartStepCombinedTopNumber")
				{
					span.style.fontSize = "" + Mathf.RoundToInt(baseMenuHeight * 0.7f / (17.0f / 4.0f)) + "px";
				}
			}
		}
	}

	//needs to be called after a couple of frames of running, so that UI has time to react
	public void FixSizesOfHeaderMenu(bool tightLessonFit, int contentWidth)
	{
		//Set up lesson tag sizes
		int newWidth = 0;
		// First pass sets tag widths. Tight fit: a lesson tag takes its first child's computed
		// content width plus 6px, and a step header its own computed content width. Otherwise a
		// lesson tag takes a third of contentWidth and a step header the screen width.
		foreach (PowerUI.Element div in topUI.document.body.getElementsByTagName("div"))
		{
			if (div["class"] != null)
			{
				if (div["class"] == "lessonHeader")
				{
					if (tightLessonFit)
					{
						// Needs the lesson tag to have a first child.
						div.style.width = "" + (div.firstChild.style.Computed.ContentWidth + 6) + "px";
					}
					else
					{
						// The cast truncates, e.g. 1000 * 0.33 = 330px.
						div.style.width = "" + (int)(contentWidth * lessonMaximumWidthPercentage) + "px";
					}
				}

				if (div["class"] == "lessonStepHeader")
				{
					if (tightLessonFit)
					{
						div.style.width = "" + div.style.Computed.ContentWidth + "px";
					}
					else
					{
						div.style.width = "" + Screen.width + "px";
					}
				}
			}
		}

		//Set up lesson parts sizes
		foreach (PowerUI.Element combinedDiv in topUI.document.body.getElementsByTagName("div"))
		{
			// Second pass sums block widths in document order into newWidth, which becomes the
			// width of the element with id theContent after the loop.
			if (combinedDiv["class"] != null)
			{
				if (combinedDiv["class"] == "lessonPartStepCombined")
				{
					// A block's width is the larger of the summed pixel widths of its steps and
					// its top tag's padded width, e.g. steps 60 + 80 = 140 and top 120 + 20 + 20 =
					// 160 give 160px.
					int maxStepWidth = 0;
					// Expects the top tag as child 0 and the steps container as child 1; children
					// without a class attribute are not counted.
					foreach (PowerUI.Element stepTag in combinedDiv.childNodes[1].childNodes)
						if (stepTag["class"]!=null)
							maxStepWidth += stepTag.style.Computed.PixelWidth;
					int topSubtractTag = combinedDiv.childNodes[0].computedStyle.ContentWidth + combinedDiv.childNodes[0].computedStyle.PaddingLeft + combinedDiv.childNodes[0].computedStyle.PaddingRight;
					if (topSubtractTag > maxStepWidth)
						maxStepWidth = topSubtractTag;

					combinedDiv.style.width = "" + maxStepWidth + "px";
					newWidth += maxStepWidth;
				}
				else if (combinedDiv["class"] == "lessonHeader")
				{
					// Lesson tags add their computed pixel width.
					newWidth += combinedDiv.style.Computed.PixelWidth;
				}
			}
		}

		//fix content width
		topUI.document.getElementById("theContent").style.width = "" + newWidth + "px";
	}


	/// <summary>
	/// Coroutine that should run after the header is laid out, since it copies widths set by
	/// FixSizesOfHeaderMenu.
	/// </summary>
	public IEnumerator SetUpMobilePlanes()
	{
		Camera uiCam = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
		yield return new WaitForSeconds(0.1f);
		// Waits 0.1 s, then up to six more 0.5 s while the camera stays disabled, at most 3.1 s;
		// it proceeds even if the camera is still disabled.
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);
		if (!uiCam.enabled)
			yield return new WaitForSeconds(0.5f);

		// The referenced plane serves as a template: clones take its parent, and it is destroyed
		// after the loop.
		GameObject mobilePlanePrefab = ReferenceManager.GetReference("TopHtmlMobilePlane");

		// Lessons form one chain through nextInLine. Each lesson starts a new chain of its parts
		// by clearing firstPart, and the previous lesson's last part is linked to the following
		// lesson's plane.
		TopHtmlMobilePlane firstPart = null, lastPart = null;
		TopHtmlMobilePlane firstLesson = null, lastLesson = null;

		foreach (PowerUI.Element div in topUI.document.body.getElementsByTagName("div"))
		{
			if (div["class"] != null)
			{
				if (div["class"] == "lessonHeader")
				{
					// Each clone starts as a full copy of the header body and is cut down to one
					// tag below.
					PowerUI.WorldUI newUI = new PowerUI.WorldUI("TopHtml" + div["id"],0,0);
					newUI.Layer = LayerMask.NameToLayer("2D GUI");
					newUI.document.body.innerHTML = topUI.document.body.innerHTML;
					// One frame for the copied markup to be built before querying it.
					yield return null;

					List<PowerUI.Element> elements = newUI.document.getElementById("theContent").childNodes;
					List<PowerUI.Element> toRemove = new List<PowerUI.Element>();
					// Keeps only this lesson's tag among theContent's children: every part block
					// and every other lesson tag, including one without an id, is marked for
					// removal.
					foreach (PowerUI.Element newDiv in elements)
					{
						if (newDiv["class"]!=null)
						{
							if (newDiv["class"] == "lessonPartStepCombined")
							{
								toRemove.Add(newDiv);
								continue;
							}
							if (newDiv["class"] == "lessonHeader")
							{
								if (newDiv["id"]==null || newDiv["id"] != div["id"])
								{
									toRemove.Add(newDiv);
									continue;
								}
								else
								{
									// Handlers go on the clone only and forward to HtmlManager.
									newDiv.OnMouseUp += new PowerUI.EventHandler(OnLessonClick);
									newDiv.OnMouseDown += new PowerUI.EventHandler(OnClickDown);
								}
							}
						}
					}
					// Removal happens after the loop because removing inside it would change the
					// list being enumerated.
					foreach (PowerUI.Element removeThis in toRemove)
						newUI.document.getElementById("theContent").removeChild(removeThis);

					//set UI size to be same
					newUI.document.getElementById(div["id"]).style.width = topUI.document.getElementById(div["id"]).style.width;

					GameObject newPlane = (GameObject)Instantiate(mobilePlanePrefab);
					newPlane.transform.parent = mobilePlanePrefab.transform.parent;
					newPlane.name = div["id"];
					yield return null;
					// The last argument true marks this plane as a lesson.
					newPlane.GetComponent<TopHtmlMobilePlane>().CreateMobileUI(newUI, topUI.document.getElementById(div["id"]), topUI.document.getElementById("theContent"), topArea, true);

					mobilePlanes.Add(newPlane.GetComponent<TopHtmlMobilePlane>());

					// The first lesson only starts the chain; each later one is linked from the
					// previous lesson's plane.
					if (firstLesson == null)
					{
						firstLesson = newPlane.GetComponent<TopHtmlMobilePlane>();
						lastLesson = firstLesson;
						firstPart = null;
					}
					else
					{
						lastLesson.nextInLine = newPlane.GetComponent<UIAnchor>();
						lastLesson = newPlane.GetComponent<TopHtmlMobilePlane>();
						firstPart = null;
					}
				}

				// A part tag is the top child of a lessonPartStepCombined block, which is where
				// FixSizesOfHeaderMenu set the width.
				if (div["class"] == "lessonPartStepCombinedTop")
				{
					PowerUI.WorldUI newUI = new PowerUI.WorldUI("TopHtml" + div["id"], 0, 0);
					newUI.Layer = LayerMask.NameToLayer("2D GUI");

					newUI.document.body.innerHTML = topUI.document.body.innerHTML;
					yield return null;
					yield return null;

					List<PowerUI.Element> elements = newUI.document.getElementById("theContent").childNodes;
					List<PowerUI.Element> toRemove = new List<PowerUI.Element>();
					foreach (PowerUI.Element newDiv in elements)
					{
						if (newDiv["class"]!=null)
						{
							if (newDiv["class"] == "lessonPartStepCombined")
							{
								// Keeps only the block whose top child is this tag and drops its
								// steps container, so only the top tag remains in the clone.
								if (newDiv.childNodes[0]["id"] != div["id"])
								{
									toRemove.Add(newDiv);
									continue;
								}
								else
								{
									newDiv.removeChild(newDiv.childNodes[1]);
									newDiv.firstChild.OnMouseUp += new PowerUI.EventHandler(OnPartClick);
									newDiv.firstChild.OnMouseDown += new PowerUI.EventHandler(OnClickDown);
								}
							}
							if (newDiv["class"] == "lessonHeader")
							{
								toRemove.Add(newDiv);
								continue;
							}
						}
					}
					foreach (PowerUI.Element removeThis in toRemove)
						newUI.document.getElementById("theContent").removeChild(removeThis);

					//set UI size to be same
					newUI.document.getElementById(div["id"]).style.width = topUI.document.getElementById(div["id"]).parentNode.style.width;
					newUI.document.getElementById(div["id"]).style.height = topUI.document.getElementById(div["id"]).parentNode.style.height;

					GameObject newPlane = (GameObject)Instantiate(mobilePlanePrefab);
					newPlane.transform.parent = mobilePlanePrefab.transform.parent;
					newPlane.name = div["id"];
					yield return null;
					newPlane.GetComponent<TopHtmlMobilePlane>().CreateMobileUI(newUI, topUI.document.getElementById(div["id"]), topUI.document.getElementById("theContent"), topArea, false);

					mobilePlanes.Add(newPlane.GetComponent<TopHtmlMobilePlane>());

					// A new part chain links the previous chain's last part to the current lesson
					// plane before starting.
					if (firstPart == null)
					{
						firstPart = newPlane.GetComponent<TopHtmlMobilePlane>();
						if (lastPart != null)
							lastPart.nextInLine = lastLesson.GetComponent<UIAnchor>();
						lastPart = firstPart;
					}
					else
					{
						lastPart.nextInLine = newPlane.GetComponent<UIAnchor>();
						lastPart = newPlane.GetComponent<TopHtmlMobilePlane>();
					}

					// Every part records its lesson's plane; LateUpdate uses that plane's right
					// edge as its stopping point.
					newPlane.GetComponent<TopHtmlMobilePlane>().firstInLine = lastLesson.GetComponent<UIAnchor>();
				}
			}
		}

		Destroy(mobilePlanePrefab);
	}

	/// <summary>
	/// These three handlers only pass the event on to the HtmlManager found in Init.
	/// </summary>
	public void OnClickDown(PowerUI.UIEvent myEvent)
	{
		htmlManager.OnClickDown(myEvent);
	}
	
	public void OnLessonClick(PowerUI.UIEvent myEvent)
	{
		htmlManager.OnAnchoredLessonClick(myEvent);
	}
	
	public void OnPartClick(PowerUI.UIEvent myEvent)
	{
		htmlManager.OnAnchoredPartClick(myEvent);
	}

}
