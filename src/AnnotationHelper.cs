/*
 * Lets the user draw freehand strokes on a see-through quad placed in front of the main camera.
 * StartDrawing calls GetGlass, which creates the annotation object holding that quad (or reuses a
 * selected annotation) and stores the Plane that GetPointInGlass intersects with screen rays.
 * While the AnnotationManager reports drawing mode, Update turns each press-and-drag into a new
 * AnnotationLineRenderer child of the annotation and smooths it with quadratic Bezier segments; a
 * release ends the stroke. Update also refits the quad to the camera viewport until StopDrawing
 * clears the mesh. UpdateEraserThings feeds drag segments to an EraserForAnnotation.
 */
using UnityEngine;

public class AnnotationHelper : MonoBehaviour {

	private AnnotationManager manager;
	private SelectManager selectManager;
	/// <summary>
	/// Set when a press begins over GUI and kept until release, so the whole press is ignored even
	/// after the pointer leaves the GUI.
	/// </summary>
	private bool UIWasTouched;
	private Camera uiCamera;
	/// <summary>
	/// Number of positions written so far into the current line; Bezier steps raise it by more than
	/// one per accepted point.
	/// </summary>
	private int vertexCount;
	private GameObject drawing;
	private GameObject annotation;
	private AnnotationLineRenderer line;
	private Vector3 lastPos;
	/// <summary>
	/// Last three accepted stroke points, oldest first; index 2 is the newest.
	/// </summary>
	private Vector3[] bezierBuffer;
	/// <summary>
	/// Point on the last drawn curve where the next curve segment starts, so consecutive segments
	/// join.
	/// </summary>
	private Vector3 bezierEntrance;
	public Plane glass;
	public float distance = 1f;
	private Mesh glassMesh;
	private Rect lastCamRect;
	private Vector3 lastGlassPosition;
	/// <summary>
	/// Minimum world-space movement between accepted stroke points; smaller moves are ignored.
	/// </summary>
	private float minLinePartLength = 0.00017f;
	private Vector3 eraserInitPos;
	private bool eraserBeingDragged;
	/// <summary>
	/// Screen-space distance in pixels the pointer must move before another erase segment is sent.
	/// </summary>
	private float eraserMinDist = 10f;
	private EraserForAnnotation myEraser;
	
	/// <summary>
	/// Pull-back toward the camera applied to every drawn point, so newer strokes sit slightly in
	/// front of older ones; set per line in GetNewLine.
	/// </summary>
	private float displacement;
	private float displacementBase = 0.0001f;
	// Use this for initialization
	void Start () {
		
		manager = gameObject.GetComponent<AnnotationManager>();
		selectManager = SelectManager.Instance;
		
		// Container under SceneObjects for every annotation GetGlass creates.
		drawing = new GameObject("LinesDrawn");
		drawing.transform.parent = ReferenceManager.GetReference("SceneObjects").transform;
		
		bezierBuffer = new Vector3[3];
		
		if(ReferenceManager.GetReference("Camera") != null) uiCamera = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
		
		myEraser = new EraserForAnnotation(this);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Corners are rebuilt only when the camera rect changed: top-left, top-right,
		// bottom-right, bottom-left of the viewport, projected at depth distance, in the same
		// order GetGlass uses for its UVs and triangles.
		if (glassMesh != null && lastCamRect != Camera.main.rect){
			
			Rect cameraRect = Camera.main.rect;
			Vector3[] vertices = new Vector3[]{
				
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * cameraRect.x, Screen.height * cameraRect.y + Screen.height * cameraRect.height, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * cameraRect.x + Screen.width * cameraRect.width, Screen.height * cameraRect.y + Screen.height * cameraRect.height, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * cameraRect.x + Screen.width * cameraRect.width, Screen.height * cameraRect.y, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * cameraRect.x, Screen.height * cameraRect.y, distance))
			};
			glassMesh.vertices = vertices;
			
			lastCamRect = cameraRect;
		}
		
		// Drawing runs only in draw mode and never while text is edited or the eraser is active.
		if (!manager.IsDrawing() || manager.IsEditingText() || manager.IsErasing()) return;
		
		if (Input.GetMouseButton(0) || Input.touchCount > 0){
			
			// Used to prevent drawing if there's a GUI Object is under the cursor/finger
			if (uiCamera != null){
				if (CheckIfOverGUI.IsOverGUI(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0))){
					
					UIWasTouched = true;
				}
				if (UIWasTouched) return;
			}
			
			// A press with no current line starts one: five positions form a small loop of offsets
			// of 0.002 times distance around the start point, so a plain tap still leaves a
			// visible mark.
			if (line == null){
				
				line = GetNewLine(); // Provide LineRenderer and it's needed parameters
				vertexCount = 5; // Vertex count starting with 5
				lastPos = GetPointInGlass(); // Getting the first vertex
				line.SetPosition(0, lastPos); // Set first vertex position
				line.SetPosition(1, lastPos + new Vector3(0.002f*distance,0,0));
				line.SetPosition(2, lastPos + new Vector3(0,-0.002f*distance,0));
				line.SetPosition(3, lastPos + new Vector3(-0.002f*distance,0,0));
				line.SetPosition(4, lastPos + new Vector3(-0.002f*distance,0.002f*distance,0));
				
				bezierBuffer[2] = lastPos; // Needed for good rounding the lines
				
			} else {
				
				Vector3 currPos = GetPointInGlass(); // Get the new vertex
				if((currPos-lastPos).magnitude > minLinePartLength){ // Check if it is close to previous one
					
					lastPos = currPos; // Previous vertex becomes the new one
					
					vertexCount++; // Vertex count increases by 1
					line.SetPosition(vertexCount-1, lastPos); // Get the new vertex through the LineRenderer
					
					// Shift the buffer so it always holds the three newest points.
					bezierBuffer[0] = bezierBuffer[1];
					bezierBuffer[1] = bezierBuffer[2];
					bezierBuffer[2] = lastPos; // Adding current position to handle bezier curves
					
					// Trace: the start point sits at index 0 and offsets at 1 to 4, and accepted
					// points fill 5, 6 and 7; at count 8 the buffer holds exactly those three, so
					// they become a, b and c.
					if (vertexCount == 8){ // First step
					
						Vector3 a = bezierBuffer[0];
						Vector3 b = bezierBuffer[1];
						Vector3 c = bezierBuffer[2];
					
						// Example: vertexCount becomes 28, so i runs 6 to 26 with v=(i-5)/22, from
						// 1/22 to 21/22; bezierEntrance is taken at i=16, where v=0.5.
						int num = 20;
						vertexCount += num; // Increasing the needed vertex count beacause of optimization
					
						for (int i = vertexCount-num-2; i < vertexCount-1; i ++){ // Setting new vertices between through the bezier curve options
						
							float v = (i-(vertexCount-1f-num-2f))/(num+2f);
							// Quadratic Bezier (1-v)^2*a + 2v(1-v)*b + v^2*c, which starts at a,
							// ends at c and bends toward b.
							Vector3 pos = Mathf.Pow(1 - v, 2) * a + 2 * v * (1 - v) * b + Mathf.Pow(v, 2) * c;
							line.SetPosition(i, new Vector3(pos.x,pos.y,pos.z));
							if(i == vertexCount-num/2-2)bezierEntrance = pos;
						}
						// Index 7 is reset to a and index 27 to c, so the curve's ends land
						// exactly on the outer control points.
						line.SetPosition(vertexCount-num-1, a); // Set left and right control points
						line.SetPosition(vertexCount-1, c);
						
					} else if (vertexCount > 8) { // Development of the curve
						Vector3 b = bezierBuffer[1];
						Vector3 c = bezierBuffer[2];
					
						int num = 10; // Reduced number because of end line smoothness
						vertexCount += num;
					
						for (int i = vertexCount-num*2-2; i < vertexCount-1; i ++){ // Same as before
						
							float v = (i-(vertexCount-1f-num*2f-2f))/(num*2f);
							Vector3 pos = Mathf.Pow(1 - v, 2) * bezierEntrance + 2 * v * (1 - v) * b + Mathf.Pow(v, 2) * c;
							line.SetPosition(i, new Vector3(pos.x,pos.y,pos.z));
							if(i == vertexCount-num/2-2)bezierEntrance = pos;
						}
						line.SetPosition(vertexCount-1, c);
					}
				}
			}
		} else {
			
			// Releasing ends the stroke, so the next press starts a new line, and clears the GUI
			// flag.
			line = null;
			UIWasTouched = false;
		}
	}
	
	/// <summary>
	/// Handles one erase step per call. A press not over GUI starts a drag and erases a first
	/// segment from the press point along the annotation's right axis, one annotation size long;
	/// each later move beyond eraserMinDist erases the segment since the last anchor and moves the
	/// anchor; release ends the drag. Needs annotation already set by GetGlass.
	/// </summary>
	public void UpdateEraserThings()
	{
		if (!eraserBeingDragged)
		{
			if(Input.GetMouseButton(0) || Input.touchCount > 0)
			{
				if(CheckIfOverGUI.IsOverGUI(Input.mousePosition))
				{
					return;
				}
				
				eraserBeingDragged = true;
				
				eraserInitPos = Input.mousePosition;
				
				myEraser.Erase (GetPointInGlass(eraserInitPos), GetPointInGlass(eraserInitPos) + annotation.transform.right * manager.GetAnnSize(), manager.GetAnnSize()*distance);
			
			}
		}
		// Also runs in the call that started the drag; the pointer has not moved yet then, so
		// nothing more is erased.
		if (eraserBeingDragged)
		{
			if (Input.GetMouseButton (0) || Input.touchCount > 0)
			{
				if(Vector3.Distance(eraserInitPos, Input.mousePosition)>eraserMinDist)
				{
					myEraser.Erase (GetPointInGlass(eraserInitPos), GetPointInGlass(Input.mousePosition), manager.GetAnnSize()*distance);
					
					eraserInitPos = Input.mousePosition;
				} 
					
			}
		}
		if (!Input.GetMouseButton(0) && Input.touchCount == 0)
		{
			eraserBeingDragged = false;
		}
	}
	
	
	/// <summary>
	/// Creates the stroke object under the current annotation; its width is the manager's size
	/// times distance, so it scales with the plane's depth.
	/// </summary>
	private AnnotationLineRenderer GetNewLine(){
		
		GameObject obj = new GameObject("line");
		obj.transform.parent = annotation.transform;
		
		line = (AnnotationLineRenderer)obj.AddComponent("AnnotationLineRenderer"); // Add LineRenderer component
		
		line.Init(manager.GetAnnSize()*distance, manager.GetAnnMaterial()); // Init it
		
		// The count includes the annotation's own transform and every child, capped at 120; e.g.
		// 50 transforms give a displacement of 0.005 world units.
		float num = annotation.GetComponentsInChildren<Transform>().Length;
		if (num > 120f) num = 120f;
		displacement = num*displacementBase; // Calculate appropriate displacement
		
		return line;
	}

	/// <summary>
	/// Builds a new drawing plane halfway to the nearest hit of a ray along the camera's forward
	/// axis, skipping the 2D GUI layer and objects whose name starts with Annotation. Creates the
	/// annotation object with its quad mesh, collider, tint, reference line, observation limits and
	/// anchor plaque, and returns the matching Plane. Overwrites the public distance field, which
	/// later scales line widths and eraser size.
	/// </summary>
	public Plane GetGlass(bool selectIt){
		
		// -1 marks no hit yet; the first valid hit replaces it, then any nearer or equally near
		// one.
		distance = -1;
		Ray fromMiddle = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(Camera.main.transform.position + Camera.main.transform.forward));
		RaycastHit[] hitsMiddle = Physics.RaycastAll(fromMiddle);
		Vector3 hittedPoint = Vector3.zero;
		bool hitBool = false;
		SelectableObject hittedObject = null;
		if (hitsMiddle.Length>0)
		{
			for(int i=0;i<hitsMiddle.Length;i++)
			{
				if(hitsMiddle[i].collider.gameObject.layer!=LayerMask.NameToLayer("2D GUI") && !hitsMiddle[i].transform.gameObject.name.StartsWith("Annotation"))
				{
					float distToCollider = Vector3.Distance(Camera.main.transform.position, hitsMiddle[i].point);
					bool takeThisPoint = false;
					if(distance==-1)
					{
						distance = distToCollider;
						hittedPoint = hitsMiddle[i].point;
						hitBool = true;
						takeThisPoint = true;
					}
					if(distToCollider<=distance)
					{
						distance = distToCollider;
						hittedPoint = hitsMiddle[i].point;
						hitBool = true;
						takeThisPoint = true;
					}
					if(takeThisPoint)
					{
						// The anchor is looked up on the collider, then through a HitboxScript's
						// sel, then on the collider's parent; it may stay null.
						hittedObject = hitsMiddle[i].collider.gameObject.GetComponent<SelectableObject>();
						if 	  (hittedObject == null && hitsMiddle[i].collider.gameObject.GetComponent<HitboxScript>()     != null) hittedObject = hitsMiddle[i].collider.gameObject.GetComponent<HitboxScript>().sel;
						if (hittedObject == null && hitsMiddle[i].collider.transform.parent != null) hittedObject = hitsMiddle[i].collider.transform.parent.gameObject.GetComponent<SelectableObject>();
					}
				}
			}
		}
		// Example: a hit 3 units away puts the plane at 1.5, no hit puts it at 0.5, and either is
		// raised to the near clip plane plus 0.01 if smaller so the quad is not clipped.
		if (distance == -1){
			
			distance = 0.5f;
			if(distance < Camera.main.nearClipPlane){
				
				distance = Camera.main.nearClipPlane+0.01f;
			}
		} else {
			
			distance = distance/2f;
			if(distance < Camera.main.nearClipPlane){
				
				distance = Camera.main.nearClipPlane+0.01f;
			}
		}
		Vector3 lookPoint = Camera.main.transform.position + Camera.main.transform.forward*distance;
		// Plane normal points back toward the camera.
		Vector3 dir = Camera.main.transform.forward*-1;
		
		Mesh mesh = new Mesh();
		mesh.name = "Annotation_Plane";
		
		Rect camRect = Camera.main.rect;
		Vector3[] vertices = new Vector3[]{
				
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * camRect.x, Screen.height * camRect.y + Screen.height * camRect.height, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * camRect.x + Screen.width * camRect.width, Screen.height * camRect.y + Screen.height * camRect.height, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * camRect.x + Screen.width * camRect.width, Screen.height * camRect.y, distance)),
				Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * camRect.x, Screen.height * camRect.y, distance))
			};
		mesh.vertices = vertices;
		
		Vector2[] uvs = new Vector2[]{
			
			new Vector2(0,0),
			new Vector2(0,1),
			new Vector2(1,1),
			new Vector2(1,0),
		};
		mesh.uv = uvs;
		
		
		
		// Both windings are listed so the quad renders and takes hits from either side.
		int[] tris = new int[]{
			
			0,1,2,// Front
			0,2,3,
			
			2,1,0,// Back
			3,2,0,
		};
		
		mesh.triangles = tris; // Tris are done
		mesh.RecalculateNormals(); // Normals are calculated
		
		
		
		System.Type[] types = new System.Type[]{
			
			typeof(MeshRenderer),
			typeof(MeshFilter),
			typeof(MeshCollider),
		};
		
		
		annotation = new GameObject("Annotation", types); // Create annotation (Parent object for all lines in the plane)
		annotation.transform.parent = drawing.transform; // Add it to the parent object
		
		((MeshFilter)annotation.GetComponent("MeshFilter")).mesh = mesh; // Filter it
		((MeshCollider)annotation.GetComponent("MeshCollider")).sharedMesh = mesh; // Add the mesh to the collider
		
		// Stored so Update refits this quad when the camera rect changes.
		glassMesh = mesh;
		
		
		Material mat = new Material(Shader.Find("Transparent/Diffuse")); // Set the material for the annotation
		// Black at 5% alpha gives the plane a faint tint.
		mat.color = new Color(0f, 0f, 0f, 0.05f);
		annotation.renderer.material = mat; // Set it to the renderer
		
		// lookPoint plus forward*distance lies twice distance from the camera, which is the depth
		// of the hit point when there was one.
		GameObject center = new GameObject("Center");
		center.transform.position = lookPoint+Camera.main.transform.forward*distance;
		center.transform.LookAt(Camera.main.transform);
		center.transform.parent = annotation.transform;
		
		// With a hit, a reference line joins the plane centre to the hit point; its width is the
		// annotation size, not scaled by distance.
		if(hitBool)
		{
			GameObject refLine = new GameObject("ReferenceLine");
			refLine.transform.parent = annotation.transform;
			AnnotationLineRenderer alr = (AnnotationLineRenderer)refLine.AddComponent("AnnotationLineRenderer"); // Add LineRenderer component
			alr.Init(manager.GetAnnSize(), mat);
			alr.SetPosition(0, lookPoint);
			alr.SetPosition(1, hittedPoint);
		}
		else
		{
			GameObject refLine = new GameObject("DummyLine");
			refLine.transform.parent = annotation.transform;
		}
		
		annotation.AddComponent("SelectableObject");
		// Perspective: limits follow the plane depth, ideal and min at 2x and max at 4x (1.5 gives
		// 3, 3, 6); orthographic cameras copy CameraHover's distance limits.
		if(!Camera.main.orthographic)
		{
			((SelectableObject)annotation.GetComponent("SelectableObject")).idealObservationDistance = distance*2f;
			((SelectableObject)annotation.GetComponent("SelectableObject")).minObservationDistance = distance*2f;
			((SelectableObject)annotation.GetComponent("SelectableObject")).maxObservationDistance = distance*4f;
		}
		else
		{
			((SelectableObject)annotation.GetComponent("SelectableObject")).idealObservationDistance = Camera.main.GetComponent<CameraHover>().distance;
			((SelectableObject)annotation.GetComponent("SelectableObject")).minObservationDistance   = Camera.main.GetComponent<CameraHover>().minDist;
			((SelectableObject)annotation.GetComponent("SelectableObject")).maxObservationDistance   = Camera.main.GetComponent<CameraHover>().maxDist;
		}
		((AnnotationPlaque)annotation.AddComponent("AnnotationPlaque")).anchor = hittedObject;
		if(selectIt)selectManager.Select((SelectableObject)annotation.GetComponent("SelectableObject")); // Select it
		
		// Recorded for GlassPosition.
		lastGlassPosition = lookPoint;
		
		return new Plane(dir, lookPoint);
	}
	
	/// <summary>
	/// Returns where the mouse ray meets glass, moved displacement units back toward the camera;
	/// Vector3.zero when the ray misses the plane.
	/// </summary>
	public Vector3 GetPointInGlass(){
		
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)); // Ray from the screen
		float dist;
		if (glass.Raycast(ray, out dist)){ // Intersect with plane
			
			return ray.GetPoint(dist-displacement); // Close to the camera near plane
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Same as above for any screen point; the eraser passes its drag positions here.
	/// </summary>
	public Vector3 GetPointInGlass(Vector3 point){
		
		Ray ray = Camera.main.ScreenPointToRay(point); // Ray from the screen
		float dist;
		if (glass.Raycast(ray, out dist)){ // Intersect with plane
			
			return ray.GetPoint(dist-displacement); // Close to the camera near plane
		}
		return Vector3.zero;
	}
	
	public GameObject GetAnnotation(){
		
		return annotation;
	}
	
	/// <summary>
	/// Clearing glassMesh stops the quad refit in Update; the empty rect differs from a normal
	/// camera rect, so a later mesh is refitted on its first Update.
	/// </summary>
	public void StopDrawing(){
		glassMesh = null;
		lastCamRect = new Rect();
	}
	
	/// <summary>
	/// With no annotation selected, creates and selects a new one. With an annotation selected, the
	/// camera snaps to it, a new plane is computed from that view, the annotation object GetGlass
	/// just made is destroyed, and the selected one is reused with its own mesh for refitting.
	/// </summary>
	public void StartDrawing(){
		
		if(selectManager.GetSelected() == null || !selectManager.GetSelected().gameObject.name.StartsWith("Annotation")){
			glass = GetGlass(true);
		} else {
			Camera.main.GetComponent<CameraHover>().SnapToSelectableObject(selectManager.GetSelected());
			glass = GetGlass(false);
			Destroy(annotation);
			annotation = selectManager.GetSelected().gameObject;
			glassMesh = annotation.GetComponent<MeshFilter>().mesh;
		}
	}
	
	public void ResetEraser()
	{
		eraserBeingDragged = false;
	}
	
	public Vector3 GlassPosition()
	{
		return lastGlassPosition;
	}
}
