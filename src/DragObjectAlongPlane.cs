using UnityEngine;

/// <summary>
/// Moves the object across a fixed plane, optionally placed in its own space and kept inside a box.
/// </summary>
public class DragObjectAlongPlane : MonoBehaviour {
	// The plane to move the objects about
	private Plane plane;
	public Vector3 planeOrigin;	// origin
	public Vector3 planeNormal;	// normal
	private Vector3 lastPlaneOrigin;
	private Vector3 lastPlaneNormal;
	public bool resetPositionOnStart;	// to be moved
	public bool useLocalSpace;	// o moves fixed on object

	public bool sendMessage;

	private Vector3 lastPosition;
	private Quaternion lastRotation;

	private Vector3 dist;

	public BoxCollider limitBounds;

	public bool truncate = true;
	
	void Start () {
		Initialize();
	}
	protected void Initialize()
	{
		if(gameObject.GetComponent<DragByCollider>() == null)
		{
			gameObject.AddComponent<DragByCollider>();
		}
		DragByCollider dbc = gameObject.GetComponent<DragByCollider>();
		dbc.lockCamera = true;
		// A zero origin in world space means the plane passes through the start position.
		if(planeOrigin == Vector3.zero && !useLocalSpace)
		{
			planeOrigin = transform.position;
		}
		plane = new Plane(planeNormal,planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
	}
	/// <summary>
	/// Rebuilds the plane when it has changed, in either world or local space.
	/// </summary>
	protected virtual void CheckPlane()	// if the local space location changed or the plane data 
	{
		if(useLocalSpace)
		{
			if(transform.position != lastPosition || transform.rotation != lastRotation)
			{
				RecalculatePlane();
			}
		}
		else
		{
			if(lastPlaneNormal != planeNormal || lastPlaneOrigin != planeOrigin)
			{
				RecalculatePlane();
			}
		}
	}
	protected void RecalculatePlane()
	{	// calculate the new plane, from the based one normal/origin and the local transform
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
		lastPosition = transform.position;
		lastRotation = transform.rotation;

		dist = Vector3.zero;	// reset start distance
		
		Vector3 newPlaneNormal = planeNormal;
		Vector3 newPlaneOrigin = planeOrigin;
		if(useLocalSpace)
		{
			// TransformDirection is applied to the normal, so only the object's rotation affects the
			// local normal.
			newPlaneNormal = transform.TransformDirection(planeNormal).normalized;
			newPlaneOrigin = transform.TransformPoint(planeOrigin);	//relative to self
		}
		plane = new Plane(newPlaneNormal,newPlaneOrigin);
	}
	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		float distance;

		Ray ray = Camera.main.ScreenPointToRay(delta.pos);
		// con el rayo obtengo el click
		if(plane.Raycast(ray,out distance))
		{
			// new position
			Vector3 targetPosition = ray.GetPoint(distance);
			Vector3 lastPosition = transform.position;
			// dist is the offset measured at the click, so the object keeps its grab point.
			transform.position = targetPosition-dist;

			if(limitBounds != null)
			{
				if(!limitBounds.bounds.Contains(transform.position))
				{
					if(truncate)
					{
						transform.position = limitBounds.ClosestPointOnBounds(transform.position);
					}
					else
					{
						// Without truncation, a move that leaves the box is undone.
						transform.position = lastPosition;
					}
				}
			}

		}
		if(sendMessage)
		{
			gameObject.SendMessage ("WasDraggedAlongPlane",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void WasClicked(Vector2 mousePos)
	{
		CheckPlane();

		float distance;
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		// con el rayo obtengo el click
		if(plane.Raycast(ray,out distance) && !resetPositionOnStart)
		{
			Vector3 click = ray.GetPoint(distance);
			dist = (click - transform.position);
		}
		else
		{
			dist = Vector3.zero;
		}


	}

}
