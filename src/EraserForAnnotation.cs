/*
 * Cuts annotation lines along an eraser stroke. Points are projected onto camera-aligned 2D
 * coordinates around the glass position, and each active line whose segment crosses the stroke is
 * split there. Erase widens the stroke by testing four offset crossing segments and splitting with
 * double size.
 */
using UnityEngine;
using System.Collections.Generic;

public class EraserForAnnotation {

	private AnnotationHelper manager;
	private Transform myCamera;
	
	public EraserForAnnotation(AnnotationHelper manager){
		this.manager = manager;	
		myCamera = Camera.main.transform;
		
	}
	
	public void Erase(Vector3 begining, Vector3 end, float size)
	{
		// Each call goes from one side of the beginning to the opposite side of the end, along the
		// camera's up and right axes.
		EraseAlongLine(begining + myCamera.up*size, end-myCamera.up*size,size*2);
		EraseAlongLine(begining - myCamera.up*size, end+myCamera.up*size,size*2);
		EraseAlongLine(begining + myCamera.right*size, end - myCamera.right*size,size*2);
		EraseAlongLine(begining - myCamera.right*size, end + myCamera.right*size,size*2);
	}
	
	private void EraseAlongLine(Vector3 begining, Vector3 end, float size)
	{
		GameObject annotObj = manager.GetAnnotation();
		List<AnnotationLineRenderer> lines = new List<AnnotationLineRenderer>();
		Vector2 first = NP(begining);
		Vector2 second = NP(end);
		
		foreach(Transform child in annotObj.GetComponentsInChildren(typeof(Transform)))
		{
			
			// Only active children named "line" with an AnnotationLineRenderer are collected.
			if(child.gameObject.name == "line" && child.gameObject.GetComponent<AnnotationLineRenderer>() != null){
				lines.Add(child.gameObject.GetComponent<AnnotationLineRenderer>());
			}
		}
		foreach(AnnotationLineRenderer line in lines){
			for(int i = 0; i <= line.GetPositions().Count-2; i++)
			{
				if(Intersect(first,second,NP(line.GetPositions()[i]), NP(line.GetPositions()[i+1]))){
					// Only the first crossing segment is split, because SplitAt deactivates the
					// line.
					line.SplitAt(i,size);
					break;
				}
			}
		}
	}
	
	
	
		private bool Intersect(Vector2 a, Vector2 b, Vector2 x, Vector2 y)
	{
    	// Segments cross when each one's endpoints lie on opposite sides of the other; the strict
    	// comparison in Ccw makes touching or collinear cases return false.
    	return ( (Ccw(a,x,y) != Ccw(b,x,y)) && (Ccw(a,b,x) != Ccw(a,b,y)) );
	}
	
	private bool Ccw( Vector2 a, Vector2 b, Vector2 c )
	{
    	return ((c.y-a.y) * (b.x-a.x) > (b.y-a.y) * (c.x-a.x));
	}
	
	
	private Vector2 NP(Vector3 point)
	{
		
		Vector2 res = Vector2.zero;
		
		Vector3 q = ProjectQintoAB(manager.GlassPosition(), manager.GlassPosition()+myCamera.right, point);
		res.x = Vector3.Distance(q,manager.GlassPosition());
		
		// The sign comes from the world x and y compared with the glass position, not from the
		// projection direction.
		if(point.x < manager.GlassPosition().x)	
			res.x = -res.x;
			
		q =  ProjectQintoAB(manager.GlassPosition(), manager.GlassPosition()+myCamera.up, point);
		res.y = Vector3.Distance(q,manager.GlassPosition());
		
		if(point.y < manager.GlassPosition().y)	
			res.y = -res.y;
			
		return res;
		
	}
	
	public static Vector3 ProjectQintoAB(Vector3 a, Vector3 b, Vector3 q)
	{
	    Vector3 AB;
	    Vector3 AQ;	
	    AB		= a - b;

	    // Squared distance from A to B
	    float ABAB; 
		ABAB = Vector3.Dot( AB, AB );
		
	    AQ = q - b;

	    Vector3 R;
	 	// Projects q onto the infinite line through a and b. Here a and b always differ by a unit
	 	// axis, so ABAB is 1.
	 	R = b + ((Vector3.Dot(AQ, AB) / ABAB) * AB);
	    
		return R;
		
	}
	
}
