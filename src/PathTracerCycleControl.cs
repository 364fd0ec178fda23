/*
 * Draws a moving trail with a line renderer whose vertices follow child anchors. Each anchor is
 * animated along the same point path by a TransformControl looping over the target animator's time
 * range. Anchors start at staggered times so the trail stretches along the path, and LateUpdate
 * copies their positions into the line.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathTracerCycleControl : MonoBehaviour {

	public List<Transform> points = new List<Transform>();
	
	public float framesToCycle = 10;
	
	public float timeStart;
	public float timeEnd;
	
	public AnimatorControl targetControl;
	public Material traceMaterial;
	
	public int segments = 3;
	public float lenght = 3;
	public float delay = 0.5f;
	
	public float startWidth = 1;
	public float endWidth = 1;
	
	public bool lookAtParentColor;
	
	List<Transform> anchors = new List<Transform>();
	AnnotationLineRenderer line;
	
	void Start() {
		if(points.Count <= 1) {
			Destroy(this);
			return;
		}
		line = gameObject.AddComponent<AnnotationLineRenderer>();
		
		// Uses a copy, so render queue and color changes stay off the shared material.
		Material mat = new Material(traceMaterial);
		
		line.Init(startWidth, endWidth, mat);
		line.SetPosition(0, transform.position);
		if(gameObject.GetComponent<AlterMaterialRenderQueue>() != null) {
			line.material.renderQueue += gameObject.GetComponent<AlterMaterialRenderQueue>().pushBackInQueueBy;
		}
		
		// Each point-to-point leg gets an equal share of framesToCycle; for example, 10 over three
		// points gives 5 per leg.
		float moveTime = framesToCycle/(points.Count - 1);
		
		for(int i = 0; i < segments; i++) {
			GameObject gg = new GameObject(name + "_L" + i);
			gg.transform.parent = transform;
			gg.transform.localPosition = Vector3.zero;
			
			anchors.Add (gg.transform);
			
			TransformControl mark = gg.AddComponent<TransformControl>();
			mark.animatorControl = targetControl;
			
			mark.loopFrom = timeStart;
			mark.loopTo = timeEnd;
			mark.fixPoints = false;
			
			// With segments 3, lenght 3 and delay 0.5, the anchors start at 0.5, 2 and 3.5.
			float start = (i * lenght)/(segments-1) + delay;
			
			// Holds the anchor at the first point until its start time.
			TransformMark markStart = new TransformMark();
			markStart.startTime = 0;
			markStart.startTransform = markStart.endTransform = points[0];
			markStart.endTime = start;
			mark.marks.Add(markStart);
			
			for(int j = 0; j < points.Count-1; j++) {
				TransformMark sub = new TransformMark();
				sub.startTime = start + j * moveTime;
				sub.startTransform = points[j];
				sub.endTime = start + (j+1) * moveTime;
				sub.endTransform = points[j+1];
				mark.marks.Add(sub);
			}
			
			// Holds at the last point until framesToCycle + lenght + delay, which is the same end
			// time for every anchor.
			TransformMark markEnd = new TransformMark();
			markEnd.startTime = framesToCycle + start;
			markEnd.startTransform = points[points.Count-1];
			markEnd.endTime = framesToCycle + lenght + delay;
			markEnd.endTransform = points[points.Count-1];
			mark.marks.Add(markEnd);
		}
	}
	
	void LateUpdate() {
		if(lookAtParentColor) {
			line.material.color = renderer.material.color;
		}
		for(int i = 0; i < anchors.Count ; i++) {
			line.SetPosition(i, anchors[i].position);
		}
	}
}
