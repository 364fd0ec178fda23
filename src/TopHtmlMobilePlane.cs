/*
 * Draws a floating copy of one header tag, lesson or part, that sticks at the left edge when the
 * original scrolls past. CreateMobileUI binds it to the original element, sizes its NGUI anchor
 * and stretch as fractions of the placer's screen rect, and copies styles; RecalculateSize repeats
 * this after header changes. Each LateUpdate derives where the original sits from the scroll and
 * the tag's offset, then either follows it hidden or stays at the edge visible, pushed left by the
 * next plane in the chain. Parts stop at their lesson plane's right edge and show only while it
 * shows. Lesson planes also drive the top logo's selection from their background color.
 */
using UnityEngine;

public class TopHtmlMobilePlane : MonoBehaviour
{
	/// <summary>
	/// Cloned UI built by the header manager; LateUpdate does nothing until CreateMobileUI sets it.
	/// </summary>
	PowerUI.WorldUI myUI;
	
	private HtmlManager manager;
	private TopHtmlPlacer topContent;
	/// <summary>
	/// toFollow is the original tag in the header; myToFollow is the element with the same id in
	/// the clone; content is the scrolled container whose ScrollLeft drives the offset.
	/// </summary>
	private PowerUI.Element toFollow;
	private PowerUI.Element content;
	private PowerUI.Element myToFollow;

	/// <summary>
	/// -99999 marks "not yet read"; RecalculateSize resets myOffset to it so LateUpdate reads both
	/// offsets again.
	/// </summary>
	private int myParentOffset = -99999; //first time calculated in LateUpdate
	private int myOffset = -99999; //first time calculated in LateUpdate

	/// <summary>
	/// nextInLine is the next plane in the chain; firstInLine is the owning lesson's plane and is
	/// set only on parts.
	/// </summary>
	public UIAnchor nextInLine;
	public UIAnchor firstInLine;

	bool isLesson;

	/// <summary>
	/// Cache: the total offset is recomputed only when the scroll-based part changes.
	/// </summary>
	private float lastContentDislocation = -99999f;
	private float lastActualDislocation = -99999f;

	TopLogoColorSetter topLogo;

	UIAnchor myAnchor;
	UIStretch myStretch;

	/// <summary>
	/// Scaled by 2.5 for lessons and 1.5 for parts, giving -0.2 and -0.12.
	/// </summary>
	private float refZOffset = -0.08f;

	/// <summary>
	/// Needs HtmlManager.Instance, the TopLogoCover reference, and a UIAnchor and UIStretch on this
	/// object.
	/// </summary>
	void Awake()
	{
		manager = HtmlManager.Instance;
		topLogo = ReferenceManager.GetReference("TopLogoCover").GetComponent<TopLogoColorSetter>();
		myAnchor = gameObject.GetComponent<UIAnchor>();
		myStretch = gameObject.GetComponent<UIStretch>();
	}

	/// <summary>
	/// Must be called once before LateUpdate can do anything.
	/// </summary>
	public void CreateMobileUI(PowerUI.WorldUI ui, PowerUI.Element toFollow, PowerUI.Element content, TopHtmlPlacer contentHolder, bool isLesson)
	{
		topContent = contentHolder;
		this.toFollow = toFollow;
		this.content = content;
		this.isLesson = isLesson;

		myUI = ui;
		myUI.SetOrigin(0, 1);
		myUI.transform.parent = manager.transform;
		myToFollow = myUI.document.getElementById(toFollow["id"]);


		myUI.transform.position = gameObject.transform.position + gameObject.transform.forward*refZOffset*(isLesson?2.5f:1.5f);

		Rect topScreenRect = topContent.GetScreenRenderRect();

		// Size as a fraction of the placer rect, e.g. padded width 160 in an 800px-wide rect →
		// 0.2.
		if (isLesson)
			myStretch.relativeSize = new Vector2(toFollow.style.Computed.PaddedWidth/topScreenRect.width, toFollow.style.Computed.PaddedHeight/topScreenRect.height);
		else
		{
			int newWidth = toFollow.style.Computed.ContentWidth + toFollow.style.Computed.PaddingLeft + toFollow.style.Computed.PaddingRight;
			myStretch.relativeSize = new Vector2(newWidth / topScreenRect.width, toFollow.style.Computed.PaddedHeight / topScreenRect.height);
		}
		myToFollow.style.wordSpacing = myToFollow.style.wordSpacing;

		myToFollow.style.width = "" + toFollow.style.Computed.ContentWidth + "px";
		myToFollow.style.fontSize = toFollow.style.fontSize;
		myToFollow.style.padding = toFollow.style.padding;
		if (isLesson)
			myToFollow.firstChild.style.padding = toFollow.firstChild.style.padding;

		myAnchor.SetUseForcedUpdate(true);
		
		// Start position: (parent offset − scroll) / rect width, e.g. (300 − 100) / 800 = 0.25.
		float newOffsetX = -content.style.Computed.ScrollLeft / topScreenRect.width;
		newOffsetX += toFollow.style.Computed.ParentOffsetLeft/topScreenRect.width;
		
		myAnchor.relativeOffset = new Vector2(newOffsetX, 0f);
		myAnchor.ForceUpdate();
		
		if (isLesson)
			myUI.SetDimensions(toFollow.style.Computed.PaddedWidth, toFollow.style.Computed.PaddedHeight);
		else
			myUI.SetDimensions(myToFollow.style.Computed.PaddedWidth, toFollow.style.Computed.PaddedHeight);
		myUI.SetResolution(Screen.height / 2, Screen.height / 2);
		myUI.SetDepthResolution(0.0001f);
		myUI.TextFilterMode = FilterMode.Point;

		// Starts with the unselected background; LateUpdate switches it when the original's color
		// changes.
		myToFollow.style.backgroundColor = "#ebefff";
		CopyNumberIndicatorSize();

		myUI.UpdateResolution();
	}
	

	/// <summary>
	/// Call after the header's sizes change, as ForceHeaderUpdate does.
	/// </summary>
	public void RecalculateSize()
	{
		Rect topScreenRect = topContent.GetScreenRenderRect();

		if (isLesson)
		{
			myStretch.relativeSize = new Vector2(toFollow.style.Computed.PaddedWidth / topScreenRect.width, toFollow.style.Computed.PaddedHeight / topScreenRect.height);
			myToFollow.style.wordSpacing = myToFollow.style.wordSpacing;

			myToFollow.style.width = "" + toFollow.style.Computed.ContentWidth + "px";
		}
		else
		{
			int newWidth = toFollow.style.Computed.ContentWidth + toFollow.style.Computed.PaddingLeft + toFollow.style.Computed.PaddingRight;
			myStretch.relativeSize = new Vector2(newWidth / topScreenRect.width, toFollow.style.Computed.PaddedHeight / topScreenRect.height);
			myToFollow.style.wordSpacing = myToFollow.style.wordSpacing;

			myToFollow.style.width = "" + toFollow.style.Computed.ContentWidth + "px";
		}

		// Resetting these makes the next LateUpdate re-read offsets and recompute the position.
		myOffset = -99999;
		lastContentDislocation = -99999f;

		if (isLesson)
			myUI.SetDimensions(toFollow.style.Computed.PaddedWidth, toFollow.style.Computed.PaddedHeight);
		else
			myUI.SetDimensions(myToFollow.style.Computed.PaddedWidth, toFollow.style.Computed.PaddedHeight);

		myUI.SetResolution(Screen.height / 2, Screen.height / 2);

		myToFollow.style.fontSize = toFollow.style.fontSize;
		myToFollow.style.padding = toFollow.style.padding;

		if (isLesson)
		{
			myToFollow.firstChild.style.padding = toFollow.firstChild.style.padding;
			myToFollow.firstChild.style.width = toFollow.firstChild.style.width;
			myToFollow.style.width = toFollow.style.width;
		}

		CopyNumberIndicatorSize();

		myUI.UpdateResolution();
	}

	/// <summary>
	/// Takes the font size from the last matching number span in the original and applies it to
	/// every matching span in the copy.
	/// </summary>
	private void CopyNumberIndicatorSize()
	{
		string numberSize = string.Empty;
		foreach (PowerUI.Element span in toFollow.getElementsByTagName("span"))
		{
			if (span["class"] != null)
			{
				if (span["class"] == "lessonHeaderNumber" || span["class"] == "lessonPartStepCombinedTopNumber")
				{
					numberSize = span.style.fontSize;
				}
			}
		}

		foreach (PowerUI.Element span in myToFollow.getElementsByTagName("span"))
		{
			if (span["class"] != null)
			{
				if (span["class"] == "lessonHeaderNumber" || span["class"] == "lessonPartStepCombinedTopNumber")
				{
					span.style.fontSize = numberSize;
				}
			}
		}
	}
	
	void LateUpdate()
	{
		if (myUI == null)
			return;

		// For parts the edge is the lesson plane's right side, e.g. offset 0 plus width 0.2 = 0.2;
		// lessons use 0.
		float myEdge = 0f;
		if (!isLesson)
			if (firstInLine != null)
				myEdge = firstInLine.relativeOffset.x + firstInLine.GetComponent<UIStretch>().relativeSize.x;

		float newActualOffset = -content.style.Computed.ScrollLeft / topContent.GetScreenRenderRect().width;
		
		//initialize offset
		if (myOffset == -99999)
		{
			myOffset = toFollow.style.Computed.ParentOffsetLeft;
			myParentOffset = toFollow.parentNode.style.Computed.ParentOffsetLeft;
		}

		// Parts also add their parent block's offset, since their own offset is measured inside
		// that block.
		if (lastContentDislocation != newActualOffset)
		{
			lastContentDislocation = newActualOffset;
			newActualOffset += myOffset / topContent.GetScreenRenderRect().width;
			if (!isLesson)
				newActualOffset += myParentOffset / topContent.GetScreenRenderRect().width;
			lastActualDislocation = newActualOffset;
		}
		else
		{
			newActualOffset = lastActualDislocation;
		}

		// A tolerance of 3 pixels in relative units, e.g. 0.003 on a 1000px screen. Past it the
		// original is still visible, so the copy follows it hidden.
		if (newActualOffset > (myEdge + 3.0f/Screen.width))
		{
			myAnchor.relativeOffset = new Vector2(newActualOffset, 0f);

			if (myUI.gameObject.activeInHierarchy)
				myUI.gameObject.SetActive(false);
		}
		else
		{
			// The next plane has already reached the edge, so this one hides and follows its
			// original.
			if (nextInLine!=null && nextInLine.relativeOffset.x <= myEdge)
			{
				myAnchor.relativeOffset = new Vector2(newActualOffset, 0f);
				
				if (myUI.gameObject.activeInHierarchy)
					myUI.gameObject.SetActive(false);
			}
			else
			{
				//show it if hidden
				if (!myUI.gameObject.activeInHierarchy)
				{
					if (isLesson)
					{
						myUI.gameObject.SetActive(true);
					}
					else
					{
						// A part shows only while its lesson plane is shown.
						if (!isLesson && firstInLine.GetComponent<TopHtmlMobilePlane>().IsHtmlActive())
							myUI.gameObject.SetActive(true);
					}
				}
				else
				{
					//hide it if this is not a lesson and this part is far enough to the left that it should be hidden
					// because the first part in the lesson is still visible
					if (!isLesson)
						if (firstInLine.relativeOffset.x > 0f)
							myUI.gameObject.SetActive(false);
				}
	
				if (nextInLine == null)
					myAnchor.relativeOffset = new Vector2(myEdge, 0f);
				else
				{
	
					// The next plane pushes this one left, e.g. next at 0.15 with own width 0.2
					// gives −0.05.
					float nextOffset = nextInLine.relativeOffset.x - myStretch.relativeSize.x;
					
					if (nextOffset < myEdge)
						myAnchor.relativeOffset = new Vector2(nextOffset, 0f);
					else
						myAnchor.relativeOffset = new Vector2(myEdge, 0f);
				}
			}
		}
	
		if (myUI.gameObject.activeInHierarchy)
		{
			myAnchor.ForceUpdate();

			//continually fix this with refreshes, just because
			myUI.transform.position = gameObject.transform.position + gameObject.transform.forward*refZOffset*(isLesson?2.5f:1.5f);

			// Copies the text color and picks one of two backgrounds depending on the original's
			// background.
			if (myToFollow.style.color != toFollow.style.color)
			{
				myToFollow.style.color = toFollow.style.color;
				if (toFollow.style.backgroundColor.ToLower()!="#ffffff00")
					myToFollow.style.backgroundColor = "#f4f6ff"; //brighter without touching color
				else
					myToFollow.style.backgroundColor = "#ebefff"; //standard color
			}
		}

		//lesson hack is here - set color by this plane
		if (myUI.gameObject.activeInHierarchy && isLesson)
		{
			float leftPart = myAnchor.relativeOffset.x;
			float rightPart = myStretch.relativeSize.x;

			// Only the lesson plane spanning x = 0 sets the top logo.
			if (leftPart <= 0f && (leftPart + rightPart) >= 0f)
			{
				//#ebefff and #f4f6ff are the two colors for unselected and selected menu items
				if (myToFollow.style.backgroundColor.ToLower() == "#ebefff")
				{
					topLogo.Select(false);
				}
				else if (myToFollow.style.backgroundColor.ToLower() == "#f4f6ff")
				{
					topLogo.Select(true);
				}
				else
				{
					print("My color is " + myToFollow.style.backgroundColor.ToLower());
				}
			}
		}
	}
	
	public bool IsHtmlActive()
	{
		return myUI.gameObject.activeInHierarchy;
	}
}
