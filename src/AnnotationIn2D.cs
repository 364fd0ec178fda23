/*
 * Lets the user draw freehand strokes while ModeManager reports Annotation mode. Each frame the
 * pointer is cast onto a plane one unit in front of this camera. The hit points are appended to an
 * AnnotationLineRenderer parented under the annotation object of AnnotationManager. Strokes are
 * smoothed by rewriting their newest vertices as chained quadratic Bezier curves, and releasing
 * input ends the stroke.
 */
using UnityEngine;

public class AnnotationIn2D : MonoBehaviour {
	private AnnotationLineRenderer line;
	public Material material;
	private bool isDrawing;
	
	/// <summary>
	/// Point at the middle of the latest curve; the next curve starts here, so consecutive curves
	/// join.
	/// </summary>
	private Vector3 bezierEntrance;
	private Color currColor = Color.blue;
	private float currWidth = 0.02f;
	private Vector3 lastPos;
	/// <summary>
	/// Number of vertices written to the current line. SetPosition only appends at index equal to
	/// the count, so every write must stay within 0..vertexCount.
	/// </summary>
	private int vertexCount;
	private Plane glass;
	private ModeManager mm;
	private AnnotationManager am;
	/// <summary>
	/// Sliding window of the three newest accepted points, oldest first.
	/// </summary>
	private Vector3[] bezierBuffer = new Vector3[3];
	private float minLinePartLength = 0.00017f;
	
	void Start () {
		mm = ModeManager.Instance;
		am = AnnotationManager.Instance;
	}

	void Update () {
	
		// Keeps drawing in step with the mode: leaving Annotation mode stops drawing, and entering
		// it rebuilds the glass plane.
		if(mm.GetMode() != ModeManager.Mode.Annotation && isDrawing)
			StopDrawing();
		else if(mm.GetMode() == ModeManager.Mode.Annotation && !isDrawing)
			StartDrawing();
		
		if(!isDrawing)
			return;
			
		if (Input.GetMouseButton(0) || Input.touchCount > 0)
		{
			if(line == null)
			{
				line = GetNewLine();
	
				// A new stroke starts with the hit point plus four points 0.002 away from it, so a
				// press without movement still leaves a small mark.
				vertexCount = 5;
				
				lastPos = GetPointInGlass();
				line.SetPosition(0, lastPos);
				line.SetPosition(1, lastPos + new Vector3(0.002f,0,0));
				line.SetPosition(2, lastPos + new Vector3(0,-0.002f,0));
				line.SetPosition(3, lastPos + new Vector3(-0.002f,0,0));
				line.SetPosition(4, lastPos + new Vector3(-0.002f,0.002f,0));
				
				bezierBuffer[2] = lastPos;
			}
			else
			{
				Vector3 newPos = GetPointInGlass();
				
				// Points closer than minLinePartLength to the last accepted one are ignored, which
				// keeps near-duplicate vertices out of the curve.
				if((newPos - lastPos).magnitude > minLinePartLength)
				{
					
					
					lastPos = newPos;
					
					vertexCount++;	
					line.SetPosition(vertexCount-1, lastPos);
					
					bezierBuffer[0] = bezierBuffer[1];
					bezierBuffer[1] = bezierBuffer[2];
					bezierBuffer[2] = lastPos;
					

					// After three accepted points (vertexCount 8), vertexCount becomes 28 and i
					// runs from 6 to 26 with t=(i-5)/22, filling 8..26 by appending. The entrance
					// is taken at i=16 (t=0.5), and index 27 is set to p2.
					if(vertexCount == 8){
						
						Vector3 p0 = bezierBuffer[0];
						Vector3 p1 = bezierBuffer[1];
						Vector3 p2 = bezierBuffer[2];
						
						int bezierSegments = 20;
						vertexCount += bezierSegments;
						for(int i=vertexCount-bezierSegments-2; i<vertexCount-1; i++)
						{
							float t = (i - (vertexCount-1f-bezierSegments-2f)) / (bezierSegments + 2);
							Vector3 bezier = Mathf.Pow(1-t,2)*p0 + 2*t*(1-t)*p1 + Mathf.Pow(t,2)*p2;
							line.SetPosition(i,new Vector3(bezier.x,bezier.y,bezier.z));
							if(i == vertexCount-bezierSegments/2-2)
								bezierEntrance = bezier;
						}
						line.SetPosition(vertexCount-bezierSegments-1,p0);
						line.SetPosition(vertexCount-1,p2);
					}	
					else if(vertexCount > 8){ 
						
						// Each later point rewrites the tail as a curve from bezierEntrance
						// through the previous point to the new one. For example, vertexCount goes
						// 28, 29, 39 and i runs 17..37 with t=(i-16)/20, and the new entrance is
						// read at i=27.
						Vector3 p1 = bezierBuffer[1];
						Vector3 p2 = bezierBuffer[2];
						
						int bezierSegments = 10;
						vertexCount += bezierSegments;
						for(int i=vertexCount-bezierSegments*2-2; i<vertexCount-1; i++)
						{
							float t = (i - (vertexCount-1f-bezierSegments*2f-2f)) / (bezierSegments*2);
							Vector3 bezier = Mathf.Pow(1-t,2)*bezierEntrance + 2*t*(1-t)*p1 + Mathf.Pow(t,2)*p2;
							line.SetPosition(i,new Vector3(bezier.x,bezier.y,bezier.z));
							if(i == vertexCount-bezierSegments-2)
								bezierEntrance = bezier;
						}
						line.SetPosition(vertexCount-1,p2);
						
					}
				}
			}
		}	
		else
		{
			// Releasing mouse and touch drops the reference, so the next press begins a new line
			// object.
			line = null;
		}
	}
	
	private AnnotationLineRenderer GetNewLine()
	{
		GameObject go = new GameObject("line");
		// Each stroke becomes a child of the current annotation object and uses this camera's
		// layer.
		go.transform.parent = am.gameObject.GetComponent<AnnotationHelper>().GetAnnotation().transform;
		go.layer = camera.gameObject.layer;
		line = (AnnotationLineRenderer)go.AddComponent("AnnotationLineRenderer");
		material.color = currColor;
		line.Init(currWidth,material);
		return line;
	}
		
	public Vector3 GetPointInGlass()
	{
	    Ray ray = gameObject.camera.ScreenPointToRay(Input.mousePosition);
		
		float dist;
		// A ray that misses the plane yields the world origin.
		if(glass.Raycast(ray,out dist))
			return ray.GetPoint(dist);
		else
			return Vector3.zero;
	}
	
	public void StartDrawing()
	{
		Debug.Log("Start me up");
		isDrawing = true;
		// The plane faces the camera and passes one unit along its forward axis.
		glass = new Plane(-transform.forward,transform.position+transform.forward);
	}
	
	public void StopDrawing()
	{
		isDrawing = false;
	}
	public void SetColor(Color color)
	{
		currColor = color;
	}
	public void SetWidth(float width)
	{
		currWidth = width;
	}
}
