/*
 * Keeps a List copy of the vertex positions in step with a LineRenderer, so callers can read the
 * points back, trim them or cut the line around an index. Vertices are added one at a time by
 * writing at the current count. SplitAt replaces this line with up to two new sibling lines and
 * deactivates its own object.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnotationLineRenderer : MonoBehaviour {
	public List<Vector3> positions;
	private LineRenderer line;
	public float width;
	public Material material;
	/// <summary>
	/// Set to the line width by every Init; pieces cut by SplitAt that are shorter than this are
	/// destroyed.
	/// </summary>
	private float minLenghtAtSplit = 0.02f;
	public void Init(float width, Material material)
	{
		// An orthographic main camera overrides any requested width with 0.15.
		if(Camera.main.orthographic)
			width = 0.15f;
		
		positions = new List<Vector3>();
		line = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		line.SetWidth(width,width);
		line.SetVertexCount(0);
		line.material = material;
		// Only this overload raises the render queue by 2000.
		line.material.renderQueue += 2000;
		this.width = width;
		minLenghtAtSplit = width;
		this.material = material;
	}
	
	public void Init(float startWidth, float endWidth, Material material)
	{
		if(Camera.main.orthographic)
			startWidth = endWidth = 0.15f;
		
		positions = new List<Vector3>();
		line = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		line.SetWidth(startWidth,endWidth);
		line.SetVertexCount(0);
		line.material = material;
		width = startWidth;
		minLenghtAtSplit = width;
		this.material = material;
	}
	public void Init(float width, Material material, List<Vector3> pos)
	{
		if(Camera.main.orthographic)
			width = 0.15f;
		
		positions = new List<Vector3>();
		line = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		line.SetWidth(width,width);
		line.material = material;
		this.width = width;
		minLenghtAtSplit = width;
		this.material = material;
		
		// Filling from pos goes through SetPosition, which appends each point because i always
		// equals positions.Count.
		line.SetVertexCount(pos.Count);
		int i = 0;
		foreach (Vector3 p in pos) {
			SetPosition(i++, p);	
		}
	}
	public void SetPosition(int index, Vector3 pos)
	{
		// Index equal to the count appends and grows the LineRenderer; a smaller index overwrites.
		// A larger index changes nothing and only logs.
		if(positions.Count == index)
		{
			positions.Add(pos);
			line.SetVertexCount(positions.Count);
			line.SetPosition(index,pos);
		}
		else if(positions.Count > index)
		{
			positions[index] = pos;
			line.SetPosition(index, pos);
		}
		else
			Debug.Log("Problem here, count is "+positions.Count+" and index is "+index);
	}
	public void RemoveAllPointsBefore(int index)
	{
		if(positions.Count > 0){
			// Keeps points from index onward; index equal to Count leaves an empty line.
			positions = positions.GetRange(index,positions.Count-index);
		
			line.SetVertexCount(positions.Count);
			for(int i = 0; i < positions.Count; i++)
				line.SetPosition(i,positions[i]);
		}
	}
	public List<Vector3> GetPositions()
	{
		return positions;
	}
	
	public void SplitAt(int index, float size)
	{
		int first = index;
		
		// Walks back until a point is at least size from positions[index]. If none is, first ends
		// at -1.
		for(;first >= 0; first--)
		{
			if(Vector3.Distance(positions[index],positions[first]) >= size)
				break;
		}
		
		int last = index + 1;
		
		for(;last < positions.Count; last++)
		{
			if(Vector3.Distance(positions[index],positions[last]) >= size)
				break;
		}
		
		// A head piece needs first of at least 1, so it has two or more points (0..first). For
		// example, with index 4, first=2 copies points 0, 1 and 2.
		if(first > 0)
		{
			
			GameObject child = new GameObject("line");
			child.transform.parent = gameObject.transform.parent;
			AnnotationLineRenderer annotation = (AnnotationLineRenderer)child.AddComponent("AnnotationLineRenderer");
			annotation.Init(width,material);
			float dist = 0.0f;
			for(int i = 0; i <= first; i++)
			{
				if(i > 0 && i <= first)
					dist+= Vector3.Distance(positions[i],positions[i-1]);
				annotation.SetPosition(i,positions[i]);
			}
			if(dist < minLenghtAtSplit)
				Destroy(child);
		}
		if(last < positions.Count - 1)
		{
			GameObject child2 = new GameObject("line");
			child2.transform.parent = gameObject.transform.parent;
			AnnotationLineRenderer annotation2 = (AnnotationLineRenderer)child2.AddComponent("AnnotationLineRenderer");
			annotation2.Init(width,material);
			float dist = 0.0f;
			// The tail piece is copied in reverse order, newest point first, and is made only when
			// at least two points remain after last.
			for(int i = positions.Count - 1; i >= last; i--)
			{
				
				if(i > last)
					dist+= Vector3.Distance(positions[i],positions[i-1]);
				annotation2.SetPosition(positions.Count-1-i,positions[i]);
			}
			if(dist < minLenghtAtSplit)
				Destroy(child2);
		}
		
		// Deactivation hides the original; the erase pass only collects active lines, so it is
		// skipped afterward.
		gameObject.SetActive(false);
	}
	public void SetMaterial(Material mat)
	{
		material = mat;
		line.material = mat;
	}
}
