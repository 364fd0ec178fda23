using System;
using UnityEngine;
using PowerUI;
using UnityHttp;

/// <summary>
/// Renders HtmlFile onto a WorldUI plane on the given layer, which an orthographic camera sees on
/// its own and draws into renderTexture when one is set.
/// </summary>
public class RenderHtmlIntoTexture : MonoBehaviour 
{
	/// <summary>
	/// File containing the HTML you want to render to texture.
	/// </summary>
	public TextAsset HtmlFile;

	private PowerUI.WorldUI myUI;
	private Camera myCam;
	public RenderTexture renderTexture;
	public Material backgroundMaterial;
	private GameObject back;

	#region ACD Vars
	public int widthInPixels = 800;
	public bool calculateHeightBasedOnAspectRation = true;
	public int forcedHeightInPixel = 600;
	public int imageAtlasSize = 256;
	public string layer = "Details";
	public bool useDrag = true;
	public Vector3 worldPositionOfCam = Vector3.zero;
	public float baseXSize = 1.0f;
	public float baseYSize = 1.0f;
	public Color backgroudColor = Color.white;
	#endregion

	void Start ()
	{
		GameObject goo = GameObject.Find("FloatingHtmls");

		if(goo == null)
		{
			goo = new GameObject("FloatingHtmls");
		}

		GameObject floatingHtml = new GameObject("FloatingHtml");
		floatingHtml.transform.parent = goo.transform;

		//Create the worlduis plane (new plugin)
		myUI = new PowerUI.WorldUI (name + "FloatingHtmlPlane", imageAtlasSize, imageAtlasSize);
		
		//Set the layer to see the plane.
		myUI.Layer = LayerMask.NameToLayer (layer);

		//Add content
		myUI.document.body.innerHTML = HtmlFile.text;

		//Make parent
		myUI.transform.parent = floatingHtml.transform;
		
		//Set the depth between each element.
		myUI.SetDepthResolution(0.001f);

		// myUI must exist before this runs; LateUpdate calls the same method every frame.
		FixResolutionAndDimensions();

		// An existing DragByCollider is reused, so a second one is never added.
		if(useDrag)
		{
			DragByCollider controller = gameObject.GetComponent<DragByCollider>();

			if(controller == null)
			{
				controller = gameObject.AddComponent<DragByCollider>();
			}

			controller.lockCamera = true;
			controller.globalRayCasting = false;
		}

		// Create the camera.
		GameObject texCams = new GameObject("RenderToTextureCam");
		
		// Add a camera component to it.
		myCam = texCams.AddComponent<Camera>();
		
		// It shares the plane's parent and takes the plane's position and rotation.
		myCam.transform.parent = myUI.transform.parent;
		// The camera sits exactly on the plane. The near clip of -1 and far clip of 1 keep the
		// plane in view even at zero distance.
		myCam.transform.position = myUI.transform.position;
		myCam.transform.rotation = myUI.transform.rotation;
		
		// Orthographic projection.
		myCam.isOrthoGraphic = true;

		//Make sure it only sees the plane. Nothing else.
		myCam.cullingMask = 1 << LayerMask.NameToLayer (layer);

		//Setup base vars.
		myCam.orthographicSize = 1f;
		myCam.farClipPlane = 1f;
		// With orthographicSize 1 the view is 2 units tall. CreateBackgroundMesh sizes its quad to
		// that height.
		myCam.nearClipPlane = -1;
		myCam.backgroundColor = backgroudColor;
		
		//It now has a target texture (render to texture placed here)
		if(renderTexture != null)
			myCam.targetTexture = renderTexture;

		if(backgroundMaterial != null)
		{
			CreateBackgroundMesh();
		}

		// The camera and plane share this parent, so moving it last moves both while keeping their
		// relative placement.
		floatingHtml.transform.position = worldPositionOfCam;
	}

	void LateUpdate()
	{
		// Runs every frame so the plane follows changes in screen size.
		FixResolutionAndDimensions();
	}

	/// <summary>
	/// Resolutions and dimensions used by worlduis.
	/// </summary>
	void FixResolutionAndDimensions()
	{
		float Width;
		float Height;
		float resX;
		float resY;

		if(calculateHeightBasedOnAspectRation)
		{
			Width = widthInPixels;
			
			// Example: 1920x1080 screen, width 800 gives aspectRatio 3840/864000 ≈ 0.00444. Height
			// is then 450 and both resolutions are 225, so the height is always twice the
			// resolution.
			float aspectRatio = ((Screen.width * 2.0f) / (Screen.height * Width));
			
			Height = (2.0f / aspectRatio);

			resX = (1.0f / aspectRatio);
			resY = (1.0f / aspectRatio);
		}
		else
		{
			Width = widthInPixels;
			Height = forcedHeightInPixel;

			resY = Height / 2.0f;

			// Example: 1920x1080 gives scaleHAR ≈ 3.556, so width 800 gives resX 225.
			float scaleHAR = ((Screen.width * 2.0f) / (Screen.height));

			resX = Width / scaleHAR;
		}

		//here for scaling the rendering resolution, and scaling the size of the plane.
		myUI.SetDimensions((int)Width, (int)Height);

		//here for the pixel resolution images will render at.
		myUI.SetResolution((int)resX, (int)resY);
	}

	/// <summary>
	/// Only the vertical part of the drag is used, truncated to whole pixels.
	/// </summary>
	public void WasDragged(Vector2 delta)
	{
		if(useDrag)
		{
			DragPageVertically((int)delta.y);
		}
	}

	public void DragPageVertically(int amount)
	{
		float Width = widthInPixels;
		
		float xSize = (baseXSize * transform.lossyScale.x);
		float ratio = xSize/Width;
		float ySize = (baseYSize * transform.lossyScale.y)/ratio;

		// Example: baseXSize 1, scale 1 and width 800 give ratio 1/800 and ySize 800. Scrolling
		// then stops 160 short of ContentHeight.
		int scrollLimit = (int)ySize;

		// Scrolling below the top snaps to 0. Once past the lower limit, the page is set back to
		// that limit instead of scrolling further.
		if(myUI.document.getElementById("theContent").style.Computed.ScrollTop + amount<0)
		{
			myUI.document.getElementById("theContent").scrollTo(0,0);
		}
		else if(myUI.document.getElementById("theContent").style.Computed.ScrollTop > myUI.document.getElementById("theContent").style.Computed.ContentHeight - (scrollLimit/5))
		{
			myUI.document.getElementById("theContent").scrollTo(0, myUI.document.getElementById("theContent").style.Computed.ContentHeight - (scrollLimit/5));
		}
		else
		{
			myUI.document.getElementById("theContent").scrollBy(0,amount);
		}
	}

	public WorldUI GetBookUI()
	{
		return myUI;
	}

	#region Construction of clean background
	void CreateBackgroundMesh()
	{
		Mesh mesh = new Mesh();
		mesh.name = "Background_Plane";
		
		// This is the view width in world units: twice the screen aspect, matching the 2-unit-tall
		// orthographic view.
		float Width = (Screen.width * 2.0f) / Screen.height;
		
		Vector3[] vertices = new Vector3[4]
		{
			myCam.transform.position + Vector3.forward*0.5f + Vector3.up - Vector3.right*0.5f*Width,
			myCam.transform.position + Vector3.forward*0.5f - Vector3.up - Vector3.right*0.5f*Width,
			myCam.transform.position + Vector3.forward*0.5f - Vector3.up + Vector3.right*0.5f*Width,
			myCam.transform.position + Vector3.forward*0.5f + Vector3.up + Vector3.right*0.5f*Width
		};
		
		mesh.vertices = vertices;

		Vector2[] uvs = new Vector2[4]
		{
			new Vector2(0,0),
			new Vector2(0,1),
			new Vector2(1,1),
			new Vector2(1,0),
		};

		mesh.uv = uvs;
		
		int[] tri = new int[6]
		{
			// Just two triangles - it's a plane!
			// lower left triangle
			2,1,0,
			// upper right triangle
			3,2,0
		};
		
		mesh.triangles = tri;
		
		// make it now a plane
		Type[] goc = new Type[3];
		goc[0] = typeof(MeshRenderer);
		goc[1] = typeof(MeshFilter);
		goc[2] = typeof(MeshCollider);
		
		back = new GameObject("Background",goc);
		// Parented to the camera so it moves with it.
		back.transform.parent = myCam.transform;
		
		//Make it into a mesh now
		((MeshFilter)back.GetComponent("MeshFilter")).mesh = mesh;
		((MeshCollider)back.GetComponent("MeshCollider")).sharedMesh = mesh;
		
		back.renderer.material = backgroundMaterial;

		//It should be on the same layer as the plane (so the camera sees it)
		back.layer = LayerMask.NameToLayer (layer);
	}
	#endregion

	/// <summary>
	/// The camera is destroyed, not disabled. OnEnable creates a new one.
	/// </summary>
	void OnDisable()
	{
		if(back != null)
		{
			back.SetActive(false);
		}

		if(myCam != null)
		{
			Destroy(myCam.gameObject);
		}

		// Null check is needed to prevent running under Unity editor, which may destroy
		// the renderer too early when an exit/reload occurs:
		if (myUI != null && myUI.gameObject != null)
			myUI.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// OnEnable can run before Start on first activation. Start then builds everything.
		if(myUI == null)
		{
			return;
		}

		//Re-init?
		if(back != null)
		{
			back.SetActive(true);
		}

		if(myUI != null)
		{
			myUI.gameObject.SetActive(true);
		}

		if(myCam == null)
		{
			// Create the camera.
			GameObject texCams = new GameObject("RenderToTextureCam");
			
			// Add a camera component to it.
			myCam = texCams.AddComponent<Camera>();
			
			// It shares the plane's parent and takes the plane's position and rotation.
			myCam.transform.parent = myUI.transform.parent;
			myCam.transform.position = myUI.transform.position;
			myCam.transform.rotation = myUI.transform.rotation;
			
			// Orthographic projection.
			myCam.isOrthoGraphic = true;
			
			//Make sure it only sees the plane. Nothing else.
			myCam.cullingMask = 1 << LayerMask.NameToLayer (layer);
			
			//Setup base vars.
			myCam.orthographicSize = 1f;
			myCam.farClipPlane = 1f;
			myCam.nearClipPlane = -1;
			myCam.backgroundColor = backgroudColor;
			
			//It now has a target texture (render to texture placed here)
			if(renderTexture != null)
				myCam.targetTexture = renderTexture;
			
			if(backgroundMaterial != null)
			{
				CreateBackgroundMesh();
			}
		}
	}
}
