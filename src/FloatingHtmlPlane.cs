/*
 * Renders an HTML text asset on a PowerUI WorldUI that floats just in front of this object, sized
 * from the object's scale. The UI follows the object each LateUpdate unless useForcedUpdate leaves
 * that to callers of ForcedUpdate. Start builds the UI under a shared FloatingHtmls container and
 * attaches a DragByCollider and a collider, so drags reach WasDragged, which scrolls the element
 * with id theContent. Spans carrying an action attribute get a mouse-up handler that logs the
 * action. SetContent swaps HTML and re-registers those handlers.
 */
using UnityEngine;
using PowerUI;

public class FloatingHtmlPlane : MonoBehaviour {

	public TextAsset HtmlFile;
	public int widthInPixels = 800;
	public int imageAtlasSize = 256;
	public string layer = "Default";
	public float baseXSize = 1;
	public float baseYSize = 1;
	public float refZOffset= 0.01f;
	public bool isScrollable = true;
	public bool copyCreatorLayer;

	private WorldUI myUI;

	public bool useForcedUpdate;
	public bool setSameParent;

	private Element theContent;
	public GameObject actionListener;
	public Camera targetCamera;

	void Start () 
	{
		// All planes share one FloatingHtmls root. setSameParent only matters for the instance
		// that creates it.
		GameObject htmls = GameObject.Find("FloatingHtmls");
		if(htmls == null)
		{
			htmls = new GameObject("FloatingHtmls");
			if(setSameParent)
				htmls.transform.parent = this.transform.parent;
		}

		if(targetCamera == null)
		{
			targetCamera = Camera.main;
		}
		
		myUI = new WorldUI(this.gameObject.name + "FloatingHtmlPlane",imageAtlasSize,imageAtlasSize);
		myUI.Layer = LayerMask.NameToLayer(layer);
		myUI.document.body.innerHTML = HtmlFile.text;

		RegisterActions();
		// scene organization
		myUI.transform.parent = htmls.transform;
    	myUI.transform.position = this.gameObject.transform.position + this.gameObject.transform.forward * refZOffset;
    	myUI.transform.rotation = this.transform.rotation;
		// After copying this object's rotation, turning 180° about the UI's own up axis makes it
		// face opposite to this object's forward.
		myUI.transform.RotateAround(myUI.transform.position, myUI.transform.up, 180);

		// tamaño y resolución UI
		double wInPixels = widthInPixels;
		// World size per HTML pixel. For example, baseXSize 1, scale.x 2 and width 800 give
		// 0.0025. With baseYSize 1 and scale.y 1 the height is then 400 px and the resolution 400;
		// int casts truncate.
		double worldToHtmlUnit = baseXSize * transform.lossyScale.x/wInPixels;

		double hInPixels = (baseYSize * transform.lossyScale.y/worldToHtmlUnit);

		myUI.SetDimensions((int)wInPixels, (int)hInPixels);
		double resolution = (1/worldToHtmlUnit);
		myUI.SetResolution((int)resolution);
		
		myUI.SetDepthResolution(0.0001f);
		myUI.TextFilterMode = FilterMode.Bilinear;

		
		// Collider y dragado de UI
		DragByCollider theDragger;
		if((theDragger = this.gameObject.GetComponent<DragByCollider>()) == null)
		{
			theDragger = this.gameObject.AddComponent<DragByCollider>();
		}
		// Every drag event then freezes camera input. Local raycasting lets the plane be hit
		// regardless of layer masks or objects in front of it.
		theDragger.lockCamera = true;
		theDragger.globalRayCasting = false;
		
		if(this.gameObject.collider == null)
		{
			this.gameObject.AddComponent<BoxCollider>();
		}

		theContent = myUI.document.getElementById("theContent");
	}
	public void RegisterActions()
	{
		
		foreach(Element spanAction in myUI.document.body.getElementsByTagName("span"))
		{
			// Spans whose action attribute is null or empty get no handler.
			if(spanAction["action"]!= null && spanAction["action"] != string.Empty) 
				spanAction.OnMouseUp += this.ReceiveAction;
		}
	}
	private void ReceiveAction(UIEvent myEvent)
	{
		Debug.Log (myEvent.target["action"]);
	}
	/// <summary>
	/// When useForcedUpdate is set, placement and sizing wait for explicit ForcedUpdate calls.
	/// </summary>
	void LateUpdate()
	{
		if(useForcedUpdate)
		{
			return;
		}
		ForcedUpdate();
	}
	/// <summary>
	/// Repeats Start's placement and sizing, so scale or transform changes made after Start take
	/// effect. UpdateResolution applies the recomputed resolution.
	/// </summary>
	public void ForcedUpdate()
	{
		myUI.transform.position = this.gameObject.transform.position + this.gameObject.transform.forward * refZOffset;
		myUI.transform.rotation = this.transform.rotation;
		myUI.transform.RotateAround(myUI.transform.position, myUI.transform.up, 180);
		double wInPixels = widthInPixels;
		double worldToHtmlUnit = baseXSize * transform.lossyScale.x/wInPixels;
		
		double hInPixels = (baseYSize * transform.lossyScale.y/worldToHtmlUnit);
		
		myUI.SetDimensions((int)wInPixels, (int)hInPixels);
		double resolution = (1/worldToHtmlUnit);
		myUI.SetResolution((int)resolution);
		myUI.UpdateResolution();
		if(copyCreatorLayer)
		{
			myUI.Layer = this.gameObject.layer;
		}
	}
	

	public void WasDragged(Vector2 delta)
	{
		if(isScrollable)
		{
			// The int cast truncates toward zero, so a drag of less than one pixel vertically does
			// not scroll.
			DragPageVertically((int)delta.y);
		}
	}
	public void DragPageVertically(int amount)
	{
		float wInPixels = widthInPixels;
		float worldToHtmlUnit = baseXSize * transform.lossyScale.x/wInPixels;
		// One fifth of the plane's pixel height. For example, a 400 px plane gives 80, so content
		// 1000 px high clamps at a scroll offset of 920.
		int pixelPlaneHeight = (int)(baseYSize * transform.lossyScale.y/worldToHtmlUnit)/5;
		if(theContent.style.Computed.ScrollTop + amount < 0)
		{	// min
			theContent.scrollTo(0,0);
			return;
		}
		if(theContent.style.Computed.ScrollTop > theContent.style.Computed.ContentHeight - pixelPlaneHeight)
		{	// max
			theContent.scrollTo(0,theContent.style.Computed.ContentHeight - pixelPlaneHeight);
			return;
		}

		theContent.scrollBy(0,amount);
	}
	void OnDisable()
	{
		// Disable can run before Start has created the UI, or after its object is gone.
		if(myUI == null || myUI.gameObject == null)
		{
			return;
		}
		myUI.gameObject.SetActive(false);
	}
	void OnEnable()
	{
		// OnEnable runs before Start, when myUI is still null.
		if(myUI == null)
		{
			return;
		}
		myUI.gameObject.SetActive(true);
	}
	void SingloClicko(Vector2 pos)
	{
		// simulate a click using the Vector2
		UIEvent theEvent = new UIEvent((int)pos.x, (int)pos.y, false);
		// calcular raycast hit
		RaycastHit theHit = new RaycastHit();

		// Casts against all physics layers from targetCamera. When PowerUI finds an element under
		// the hit, it simulates a click on that element at pos.
		if(Physics.Raycast(targetCamera.ScreenPointToRay(pos),out theHit))
		{
			// calcular HitResult y simular el click
			HitResult hRes = new HitResult();
			hRes.FindElement(theHit);
			
			if(hRes.Success)
				PowerUI.Input.ClickOn(hRes.HitElement, theEvent);
		}
	}
	/// <summary>
	/// The default target reuses the cached theContent element; any other id is looked up and
	/// skipped if absent. Only the default target re-registers span actions.
	/// </summary>
	public void SetContent(string html, string target = "theContent")
	{
		Element setTarget = theContent;
		if(target != "theContent")
		{
			setTarget = myUI.document.getElementById(target);
		}
		if(setTarget != null)
			setTarget.innerHTML = html;
		if(target == "theContent") RegisterActions();
	}
	/// <summary>
	/// Null until Start has run.
	/// </summary>
	public WorldUI GetUI()
	{
		return myUI;
	}
}
