/*
 * Leaves a fading trail behind this object by appending its position to a child
 * AnnotationLineRenderer. The trail is trimmed each frame to traceSize of path length. It is cut
 * back to its newest point after long jumps, pauses, a hidden renderer or periodic vanishing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathTracer : MonoBehaviour {

	public float traceSize = 6.0f;
	public Material traceMaterial;
	private float minDist = 0.01f;
	private AnnotationLineRenderer line;
	public float traceWidthAtBase = 0.04f;
	public float traceWidthAtTail = 0.01f;
	public float vanishTime = -1;
	float lastUpdateTime;
	float vanishTimeCounter;
	public bool lookAtParentColor;
	public bool useGameObjectRenderer;
	
	public float maxContinuousDistance;
	
	public AnimatorControl animationControl;
	
	// Use this for initialization
	void Start () {
		GameObject newLine = new GameObject("PathTracer");
		newLine.transform.parent = transform;
		line = (AnnotationLineRenderer)newLine.AddComponent("AnnotationLineRenderer");
		// Vertex 0 is the oldest point, so the thin tail width sits at the old end.
		line.Init(traceWidthAtTail,traceWidthAtBase,traceMaterial);
		line.SetPosition(0,transform.position);
		lastUpdateTime = Time.time;
		vanishTimeCounter = 0.0f;
		if(gameObject.GetComponent<AlterMaterialRenderQueue>() != null)
		line.material.renderQueue += gameObject.GetComponent<AlterMaterialRenderQueue>().pushBackInQueueBy;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(lookAtParentColor)
			line.material.color = renderer.material.color;
		
		float dynMaxContDist = maxContinuousDistance;
		if(animationControl != null)
			dynMaxContDist *= animationControl.GetAnimationVelocity();
		
		List<Vector3> pos = line.GetPositions();
		if(Vector3.Distance(pos[pos.Count-1],transform.position) > minDist)
		{
		
			// Movement is appended only within the allowed jump distance, which is scaled by
			// animation velocity. A zero maxContinuousDistance lets any step through.
			if(maxContinuousDistance == 0 || Vector3.Distance(pos[pos.Count-1],transform.position) < dynMaxContDist)
				line.SetPosition(pos.Count,transform.position);
			
			// A longer jump collapses the trail to its last point and then moves that point to the
			// current position, so no segment spans the jump.
			if(Vector3.Distance(pos[pos.Count-1],transform.position) > dynMaxContDist)
			{
				line.RemoveAllPointsBefore(pos.Count-1);
				line.SetPosition(0,transform.position);
				return;
			}
		}
		// If more than half a second has passed since lastUpdateTime was stamped, only the newest
		// point is kept.
		if(Time.time - lastUpdateTime > 0.5f)
		{
			line.RemoveAllPointsBefore(pos.Count-1);
			lastUpdateTime = Time.time;
			return;
		}
		if(useGameObjectRenderer)
		if(!gameObject.renderer.enabled)
		{
			
			line.RemoveAllPointsBefore(pos.Count-1);
			return;
		}
		
		
		// Every vanishTime seconds the oldest point is dropped, as long as more than one remains.
		if(vanishTime > 0 && pos.Count > 1)
		{
			if(vanishTimeCounter > vanishTime)
			{
				vanishTimeCounter = 0;
			
				line.RemoveAllPointsBefore(1);
			}
			vanishTimeCounter+=Time.deltaTime;
		}
	
		int desiredLenght = -1;
		float actualDist = 0.0f;
		// Sums segment lengths from the newest point back. With unit segments and traceSize 6, the
		// sum first exceeds 6 at i = Count-8, leaving 8 points.
		for(int i = pos.Count - 1; i > 0; i--)
		{
			if(actualDist > traceSize){
				desiredLenght = i;
				break;
			}
			
			actualDist+= Vector3.Distance(pos[i],pos[i-1]);
		}
		
		if(desiredLenght != -1)
		{

			line.RemoveAllPointsBefore(desiredLenght);
		}
		lastUpdateTime = Time.time;
	}
	
	public void Clear()
	{
		if(line)
		{
			List<Vector3> pos = line.GetPositions();
			line.RemoveAllPointsBefore(pos.Count);
		}
		// Destroy removes only the component; Start then builds a new child line.
		Destroy(line);
		Start();
	}
	
	public void SetTraceMaterial(Material mat)
	{
		 line.SetMaterial(mat);
	}
}
