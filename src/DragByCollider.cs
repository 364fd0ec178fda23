/*
 * Turns mouse or first-touch input on one collider into SendMessage events. A press sends
 * WasClicked, every held frame sends Holding, and movement past minToDrag pixels sends
 * WasDraggedAbs and WasDragged. A release sends SingleClick or DragEnd, plus MouseUp when the
 * pointer is over the collider. Update steps through the wasDown, clicking and beingDragged flags.
 * IsHit decides whether a press lands on the collider, and SendMyMessage delivers each event here
 * or upward and to messageTargets. Annotation mode suspends all of it when ignoreWhileOnAnnotation
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragByCollider : MonoBehaviour {

	private bool beingDragged;
	public bool propagateMessageUpwards;
	private Vector2 lastPos;
	private Vector2 firstPos;
	public Camera targetCamera;
	public Collider collider;
	public List<GameObject> messageTargets = new List<GameObject>();
	public float minToDrag = 15f;
	private bool clicking;
	public LayerMask targetLayer;
	private ModeManager modeManager;
	public bool globalRayCasting;
	public bool lockCamera;
	private bool wasDown;
	public bool ignoreWhileOnAnnotation = true;
	private readonly float _epsilon = 0.1f;
		

	void Start()
	{
		if(targetCamera == null)
		{
			targetCamera = Camera.main;
		}
		if(collider == null)
		{
			collider = gameObject.collider;
		}
		modeManager = ModeManager.Instance;
	}
	void Update () {
		if(modeManager.GetMode() == ModeManager.Mode.Annotation && ignoreWhileOnAnnotation)
		{
			return;
		}
		Vector2 mousePos = Input.mousePosition;
		// When any touch exists, the first touch's position replaces the mouse position.
		if(Input.touchCount > 0)
		{
			mousePos = Input.touches[0].position;
		}
		if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began))
		{

			wasDown = true;
			if(IsHit(Input.mousePosition))
			{
				clicking = true;
				lastPos = mousePos;
				firstPos = lastPos;
				SendMyMessage("WasClicked",lastPos);
			}
		}
		if(clicking)
		{
			// lastPos is refreshed every held frame, so drag messages carry the movement since the
			// previous frame, not since the press.
			Vector2 delta = (mousePos - lastPos);

			lastPos = mousePos;
			if(!beingDragged)
			{
				// Until the threshold is crossed, camera input is suppressed every frame. Distance
				// is measured from the press point: with minToDrag 15, a press at (100,100) starts
				// dragging only once the pointer reaches, say, (115,100).
				modeManager.MomentarilyIgnoreCameraInput();
				// El mouse está lo suficientemente alejado
				if((mousePos - firstPos).magnitude >= minToDrag)
				{
					beingDragged = true;
				}
			}
			// With minToDrag 0 the threshold passes on the first held frame, and drag messages go
			// out every frame even when delta is zero.
			if(delta.magnitude != 0f || minToDrag == 0)
			{
				if(beingDragged)
				{
					SendMyMessage("WasDraggedAbs",new DragByCollider.PosDelta(lastPos,delta));
					SendMyMessage("WasDragged",delta);
				}
			}
			SendMyMessage("Holding");
		}

		// wasDown is set by any press, including one that missed the collider. Such a release
		// still sends MouseUp if the pointer now lies over the collider.
		if(!Input.GetMouseButton(0) && Input.touchCount == 0 && wasDown)
		{
			if(IsHit(Input.mousePosition))
			{
				SendMyMessage("MouseUp",mousePos);
			}
			if(clicking)
			{
				// A press that never crossed the threshold ends as a click; otherwise it ends the
				// drag at the last sent position.
				if(beingDragged == false)
				{
					SendMyMessage("SingleClick",mousePos);
				}
				else
				{
					SendMyMessage("DragEnd",lastPos);
				}
				clicking = false;
				beingDragged = false;
			}
			wasDown = false;
		}

	}
	/// <summary>
	/// Carries the absolute screen position together with the per-frame delta for WasDraggedAbs
	/// receivers.
	/// </summary>
	public class PosDelta
	{
		public Vector2 pos;
		public Vector2 delta;
		public PosDelta(Vector2 pos, Vector2 delta)
		{
			this.pos = pos;
			this.delta = delta;
		}
		public PosDelta(){}
	}
	public void SendMyMessage(string message)
	{
		SendMyMessage(message,null);
	}
	/// <summary>
	/// A null parameter selects the argument-free SendMessage overload, so receivers may declare no
	/// parameter. DontRequireReceiver keeps unhandled messages silent.
	/// </summary>
	public void SendMyMessage(string message,System.Object parameter)
	{
		if(lockCamera)
		{
			modeManager.MomentarilyIgnoreCameraInput();
		}

		if(parameter == null)
		{
			if(propagateMessageUpwards)
			{
				gameObject.SendMessageUpwards(message,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage(message,SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if(propagateMessageUpwards)
			{
				gameObject.SendMessageUpwards(message,parameter,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage(message,parameter,SendMessageOptions.DontRequireReceiver);
			}
		}
		// Additional targets
		foreach(GameObject target in messageTargets)
		{
			// Extra targets always receive SendMessageUpwards, whatever propagateMessageUpwards
			// says. Null entries are skipped.
			if(target == null)
			{
			}
			else if(parameter == null)
			{
				target.SendMessageUpwards(message,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				target.SendMessageUpwards(message,parameter,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// The global mode succeeds only when the nearest collider along the camera ray is this one.
	/// The local mode tests this collider alone, so objects in front of it do not block the hit.
	/// </summary>
	public bool IsHit(Vector3 position)
	{
		bool hit = false;
		if(globalRayCasting)
		{
			Ray theRay = targetCamera.ScreenPointToRay(position);
			RaycastHit theHit;
			int layer = (int)targetLayer;
			// A mask equal to nullLayer, which is zero unless set, falls back to the camera's
			// culling mask.
			if((int)targetLayer == nullLayer)
			{
				layer = targetCamera.cullingMask;
			}
			if(Physics.Raycast(theRay,out theHit,100000,layer))
			{
				hit = theHit.collider.gameObject == collider.gameObject;		

				if(hit)	// hay basura de la UI que evitar
				{
					// timeLastHit and distLastHit are static, shared by every instance. Within 0.1
					// s of a recorded hit, a farther hit is refused. For example, a hit at
					// distance 5 at t=2.00 makes another instance's hit at distance 8 at t=2.05
					// fail, while one at distance 3 succeeds and replaces the record.
					if( timeLastHit + _epsilon >= Time.time && distLastHit < theHit.distance)
					{
						hit = false;
					}
					else{
						timeLastHit = Time.time;
						distLastHit = theHit.distance;
					}

				}
			}
		}
		else
		{
			Ray theRay = targetCamera.ScreenPointToRay(position);
			RaycastHit theHit;
			hit = collider.Raycast(theRay,out theHit,10000000);
		}

		return hit;
	}
	private static float timeLastHit = -1.0f;	// solo para evitar la basura de la UI
	private static float distLastHit = -1.0f;
	private int nullLayer;
}
