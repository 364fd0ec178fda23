/*
 * Draws a quadratic Bezier arc between two transforms with a LineRenderer and redraws it whenever
 * either position changes.
 */
using UnityEngine;

public class ArcRenderer : MonoBehaviour {
	public Transform start;
	public Transform end;
	public Material mat;
	private LineRenderer line;
	private Vector3 lastStartPos;
	private Vector3 lastEndPos;

	public float startWidth = 0.1f;
	public float endWidth = 0.15f;
	
	
	
	public float arcDistPerc = 0.1f;
	public int segments = 10;
	void Start () {
		
		line = gameObject.AddComponent<LineRenderer>();
		line.SetWidth(startWidth,endWidth);
		line.material = mat;
		lastStartPos = start.position;
		lastEndPos = end.position;
		DrawArc();
	}
	
	// Update is called once per frame
	void Update () {
		if(lastEndPos != end.position || lastStartPos != start.position){
			lastStartPos = start.position;
			lastEndPos = end.position;
			DrawArc();	
		}
	}
	
	void DrawArc(){
		Vector3 arcMidPoint =  0.5f * (end.position + start.position);
		// The control point is pushed sideways from the midpoint by arcDistPerc of the distance.
		// For example, with a distance of 10 and 0.1, the offset is 1, so the arc peaks 0.5 from
		// the chord. A chord parallel to start.up gives no bulge.
		arcMidPoint += Vector3.Cross((end.position - start.position).normalized, start.up) * arcDistPerc * Vector3.Distance(end.position, start.position);
		
		line.SetVertexCount(segments + 1);
		for(int i = 0; i <= segments; i++)
		{
			float t = (float)i / segments;
			Vector3 curPos = (1-t)*(1-t)*start.position+2*(1-t)*t*arcMidPoint+t*t*end.position;
			line.SetPosition(i,curPos);
		}		
	}
}
