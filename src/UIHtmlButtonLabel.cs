/*
 * Shows a localized text label as HTML in its own PowerUI WorldUI, sized to this object's
 * on-screen rectangle. Start looks up the text and builds the UI. Each LateUpdate pins the UI's
 * position, recomputes size, font and color markup, and rebuilds the whole UI when any of them
 * differs from the last build.
 */
using UnityEngine;

public class UIHtmlButtonLabel : MonoBehaviour {

	public TextAsset htmlLabel;
	PowerUI.WorldUI myUI;
	public Camera uiCamera;

	PowerUI.Element label;
	string lastLabel;
	int lastWidth, lastHeight;

	UIAnchor myAnchor;

	string fontSize;
	string color;
	string labelStr;

	Rect r;

	public float zDisplacement = 0.1f;

	/// <summary>
	/// Font size is the line height times 0.75, e.g. height 36 with one line → 27px; when the line
	/// height exceeds maxFontHeight the font is 38px.
	/// </summary>
	float fontHeightInPercentageOfArea = 0.75f;
	public int expectedLineNumber = 1;
	public string tagFileName= string.Empty;

	public string myLabelTextID = "Some_ID";

	public Color textColor = Color.black;

	float maxFontHeight = 38f;

	void Start()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		//Hack this label here :)
		string tempLabel;
		// An empty tagFileName uses the one-argument lookup.
		if (tagFileName == string.Empty)
			tempLabel = LanguageManager.GetMessage(myLabelTextID);
		else
			tempLabel = LanguageManager.GetMessage(tagFileName, myLabelTextID);

		// From here on myLabelTextID holds the display text, not the id.
		myLabelTextID = tempLabel.Replace("<br />", "<br/>");

		CreateUI ();

		myAnchor = gameObject.GetComponent<UIAnchor>();
		myAnchor.SetUseForcedUpdate(true);
	}

	void CreateUI()
	{
		// Needs a parent transform; the UI is named after it.
		myUI = new PowerUI.WorldUI("LabelHtml" + transform.parent.gameObject.name,0,0);
		myUI.Layer = LayerMask.NameToLayer("2D GUI");
		// The label asset must contain an element with id myLabel.
		myUI.document.body.innerHTML = htmlLabel.text;
		label = myUI.document.getElementById("myLabel");
		
		myUI.transform.parent = HtmlManager.Instance.gameObject.transform;
		myUI.transform.position = transform.position - (Vector3.forward*zDisplacement);

		myUI.SetResolution(Screen.height / 2, Screen.height / 2);
		Rect r = GetScreenRenderRect();
		myUI.SetDimensions((int)(r.width), (int)(r.height));

		string fontSize = "" + Mathf.RoundToInt(r.height / expectedLineNumber * fontHeightInPercentageOfArea) + "px";
		if (r.height / expectedLineNumber > maxFontHeight)
			fontSize = (int)maxFontHeight + "px";

		// Channels are scaled to 0–255 while alpha stays 0–1, e.g. (1, 0.5, 0, 1) → rgba(255, 128,
		// 0, 1).
		string color = "color:rgba("+Mathf.RoundToInt(textColor.r*255f)+", "+Mathf.RoundToInt(textColor.g*255f)+", "+Mathf.RoundToInt(textColor.b*255f)+", "+textColor.a+");";

		label.innerHTML = "<div style=\"padding:1px; font-size:" + fontSize + "; " + color + "\">" + myLabelTextID + "</div>";
		

		// Stored for LateUpdate's change check.
		lastWidth = (int)r.width;
		lastHeight = (int)r.height;
		
		lastLabel = label.innerHTML;
	}

	void LateUpdate()
	{
		myAnchor.ForceUpdate();

		//fix for some stupid bug
		if (myUI.transform.position != transform.position - (Vector3.forward * zDisplacement))
			myUI.transform.position = transform.position - (Vector3.forward * zDisplacement);
		
		r = GetScreenRenderRect();
		int newWidth = (int)(r.width);
		int newHeight = (int)(r.height);

		fontSize = "" + Mathf.RoundToInt(r.height / expectedLineNumber * fontHeightInPercentageOfArea) + "px";
		if (r.height / expectedLineNumber > maxFontHeight)
			fontSize = (int)maxFontHeight + "px";

		color = "color:rgba(" + Mathf.RoundToInt(textColor.r * 255f) + ", " + Mathf.RoundToInt(textColor.g * 255f) + ", " + Mathf.RoundToInt(textColor.b * 255f) + ", " + textColor.a + ");";

		labelStr = "<div style=\"padding:1px; font-size:" + fontSize + "; " + color + "\">" + myLabelTextID + "</div>";


		// Any difference triggers a full rebuild rather than an in-place update.
		if (newWidth != lastWidth || newHeight != lastHeight || labelStr != lastLabel)
			UpdateLabel();
	}

	private void UpdateLabel()
	{
		Destroy(myUI.gameObject);
		CreateUI();
	}

	private Rect GetScreenRenderRect()
	{
		Bounds absoluteBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		Vector3 boundsCenterWorldPosition = absoluteBounds.center + (0.5f * new Vector3(-absoluteBounds.size.x, absoluteBounds.size.y, 0f));
		Vector3 horizontalWorldProjection = boundsCenterWorldPosition + new Vector3(absoluteBounds.size.x, 0f, 0f);
		Vector3 verticalWorldProjection = boundsCenterWorldPosition - new Vector3(0f, absoluteBounds.size.y, 0f);

		//proj point also has world coordinates
		boundsCenterWorldPosition = uiCamera.WorldToScreenPoint(boundsCenterWorldPosition);
		horizontalWorldProjection = uiCamera.WorldToScreenPoint(horizontalWorldProjection);
		verticalWorldProjection = uiCamera.WorldToScreenPoint(verticalWorldProjection);

		return new Rect(boundsCenterWorldPosition.x,
						boundsCenterWorldPosition.y,
						(horizontalWorldProjection - boundsCenterWorldPosition).magnitude,
						(verticalWorldProjection - boundsCenterWorldPosition).magnitude);
	}
}
