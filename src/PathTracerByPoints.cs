/*
 * Draws a line through a list of transforms, refreshed in LateUpdate when autoUpdate is on, so it
 * uses positions after this frame's Update movement.
 */
using UnityEngine;
using System.Collections.Generic;
public class PathTracerByPoints : MonoBehaviour {

	public List<Transform> points = new List<Transform>();
	public Material traceMaterial;
	private AnnotationLineRenderer line;
	public bool lookAtParentColor;
	public float startWidth = 1.0f;
	public float endWidth = 1.0f;
	
	public bool autoUpdate = true;
	
	// Use this for initialization
	void Start () {
		GameObject newLine = new GameObject("PathTracer");
		newLine.transform.parent = transform;
		line = newLine.AddComponent<AnnotationLineRenderer>();
		line.Init(startWidth,endWidth,traceMaterial);
		// Vertex 0 starts at this object's position; RenderLine overwrites it with the first
		// point.
		line.SetPosition(0,transform.position);
		
		if(gameObject.GetComponent<AlterMaterialRenderQueue>() != null)
		line.material.renderQueue += gameObject.GetComponent<AlterMaterialRenderQueue>().pushBackInQueueBy;
		
		RenderLine();
	}
	
	// Update is called once per frame
	void LateUpdate() {
		
		if(lookAtParentColor)
			line.material.color = renderer.material.color;
		
		if(autoUpdate)
			RenderLine();
		
	}
	
	void Disable()
	{
		Clear();	
	}
	
	void RenderLine()
	{
		// Writing indices in order lets SetPosition append any points the line does not have yet.
		for(int i = 0; i < points.Count; i++)
			line.SetPosition(i,points[i].position);
	}
	
	public void Clear()
	{
		if(line)
		{
			List<Vector3> pos = line.GetPositions();
			line.RemoveAllPointsBefore(pos.Count);
		}
		// Only the component is destroyed before Start builds a fresh child line.
		Destroy(line);
		Start();
	}
	
	public void SetTraceMaterial(Material mat)
	{
		line.SetMaterial(mat);	
	}
}
