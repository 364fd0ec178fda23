/*
 * Orbit camera around a target object named CameraTarget, which Awake finds or creates. Each
 * LateUpdate either advances a running tween or applies input. Tweens are started by LookAt,
 * LookAtSelectableObject or MoveCameraToSpot and move both target and camera toward ideal
 * positions over totalTweenTime. When no tween runs, drag from StyleSheetInputManager either
 * orbits the camera (RotateCamera) or pans camera and target together (DragCamera). UpdateDistance
 * clamps zoom to minDist and maxDist. LimitCameraAngles stores clamped pitch and yaw limits plus a
 * pivot that the viability checks consult. tweenTime is the shared switch: positive means a tween
 * is in progress, and -1 means idle.
 */
using UnityEngine;
using System.Linq;

public class StyleSheetCameraBehaviour : MonoBehaviour
{
	public GameObject target;

	/// <summary>
	/// Taken from StyleSheetInputManager.Instance in StartUp and read every LateUpdate.
	/// </summary>
	private StyleSheetInputManager inputManager;

	private Vector3 idealTargetPosition;
	private Vector3 initTargetPosition;
	public Vector3 idealCameraPosition;
	public Vector3 initCameraPosition;
	private float idealCameraDistance;

	private const float doubleTapMaxDeltaTime = 0.2f;

	private float xSpeed = 0.16f;
	private float ySpeed = 0.16f;

	private float dragSensitivity = 0.007f;
	private float rotSensitivity = 1;
	private float zoomSensitivity = 0.5f;
	private float sensitivityFactor = 1;

	public float minDist = 1f;
	public float maxDist = 6f;
	public float distance = 3;

	private float totalTweenTime = 0.2f;
	/// <summary>
	/// Seconds left in the current tween; -1 marks no tween.
	/// </summary>
	private float tweenTime = -1;

	/// <summary>
	/// Speeds up only the target's part of a tween. The ratio is clamped at 1, so a multiplier of 2
	/// brings the target to its goal halfway through while the camera keeps moving.
	/// </summary>
	private float targetTweenMultiplier = 1;

	public float minX, minY, maxX, maxY;
	/// <summary>
	/// Pitch limits in degrees from the horizontal, applied by RotateCamera whether or not a pivot
	/// is set.
	/// </summary>
	private float globalMaxY = 70;
	private float globalMinY = -70;

	private Transform pivot;
	private Vector3 lastPos;
	private Vector2 referenceAngle;

	/// <summary>
	/// Refreshed each LateUpdate from limitBounds; it stays true when no bounds are assigned.
	/// </summary>
	private bool isInside = true;
	public bool isLooking = true;

	public BoxCollider limitBounds;

	/// <summary>
	/// Snapshot taken each LateUpdate and in UpdateDistance, so LimitCameraToBounds can restore the
	/// pose from before the latest move.
	/// </summary>
	private Vector3 lastCameraPos;
	private Quaternion lastCameraRot;

	private Vector3 lastTargetPos;
	private Quaternion lastTargetRot;



	void Awake()
	{
		StartUp ();
	}

	void StartUp()
	{
		inputManager = StyleSheetInputManager.Instance;
		// Any object named CameraTarget is reused. Otherwise a new one is created at the origin
		// with no rotation.
		target = GameObject.Find ("CameraTarget");
		if (target == null) 
		{
			target = new GameObject ("CameraTarget");
			target.transform.position = Vector3.zero;
			target.transform.rotation = Quaternion.identity;
		}
		// Places the camera distance units along the target's forward and turns it to face the
		// target. With the target at the origin facing +z and distance 3, the camera sits at (0,
		// 0, 3).
		transform.position = target.transform.position + target.transform.forward * distance;
		transform.LookAt (target.transform);
	}

	void LateUpdate ()
	{
		if (limitBounds != null) 
		{
			isInside = limitBounds.bounds.Contains (transform.position);

		}

		// Snapshot is taken before this frame's tween or input moves anything.
		lastCameraPos = transform.position;
		lastCameraRot = transform.rotation;

		lastTargetPos = target.transform.position;
		lastTargetRot = target.transform.rotation;
		
		// Input is ignored while a tween runs. If isLooking is false, the tween does not advance,
		// so tweenTime stays positive and input stays blocked until isLooking is set true again.
		if (tweenTime > 0) 
		{	
			if (isLooking) 
			{
				UpdateTweenPositions ();
			}
			Debug.Log (tweenTime);
			return;
		} 
		else 
		{
			tweenTime = -1;
			if (!inputManager.IsDragging ()) 
			{
				// Horizontal drag yaws and vertical drag pitches with its sign flipped, both
				// scaled by xSpeed and ySpeed of 0.16.
				RotateCamera (inputManager.GetDrag ().x * xSpeed, -inputManager.GetDrag ().y * ySpeed);
			} 
			else 
			{
				// Both drag axes are negated before panning.
				DragCamera (-inputManager.GetDrag ().x * xSpeed, -inputManager.GetDrag ().y * ySpeed);
			}
		}
	}

	public void RotateCamera (float x, float y)
	{
		x *= rotSensitivity * sensitivityFactor;
		y *= rotSensitivity*sensitivityFactor;


		// Yaw turns around the camera's own up axis through the target point, so the distance to
		// the target is kept.
		transform.RotateAround (target.transform.position, transform.up, x);

		// Pitch is measured as the angle between forward and its horizontal projection. Looking
		// down, that angle plus y must stay under globalMaxY: at 60° with y = 15 the total of 75
		// is rejected against 70. Looking up, the angle minus y must stay under -globalMinY.
		if (globalMinY < globalMaxY && CheckYRotationViable (y)) 
		{
			Vector3 horizontalVec = transform.forward;
			horizontalVec.y = 0;
			if (transform.forward.y <= 0) 
			{
				if (Vector3.Angle (transform.forward, horizontalVec) + y < globalMaxY) 
				{
					transform.RotateAround (target.transform.position, transform.right, y);
				}
			} 
			else if (transform.forward.y > 0) 
			{
				if (Vector3.Angle (transform.forward, horizontalVec) - y < - globalMinY) 
				{
					transform.RotateAround (target.transform.position, transform.right, y);
				}
			}
		}
		// Re-aims at the target with world up, which removes any roll the two RotateAround calls
		// introduced.
		transform.LookAt (target.transform, Vector3.up);
	}

	public void DragCamera (float x, float y)
	{
		// Pan distance grows with zoom distance. With drag x = 1 at the defaults and distance 3,
		// the move is 0.007 * 1 * 3 = 0.021 units; at distance 6 it doubles.
		x *= dragSensitivity * sensitivityFactor * distance;
		y *= dragSensitivity * sensitivityFactor * distance;

		Vector3 previousPos = transform.position;
		transform.Translate (x, y, 0, Space.Self);
		// Measures the camera's actual world-space move and applies it to the target, so their
		// offset, and therefore the view direction, is unchanged.
		previousPos = transform.position - previousPos;
		target.transform.Translate (previousPos, Space.World);
		// Panning drops any pivot. With these arguments the limits clamp to minX -2, maxX 2, minY
		// 0 and maxY 15, and a null pivot makes CheckYRotationViable always pass.
		LimitCameraAngles (0, 0, 0, 0, null);
	}

	public void UpdateDistance (float newDistance)
	{
		lastCameraPos = transform.position;
		lastCameraRot = transform.rotation;

		lastTargetPos = target.transform.position;
		lastTargetRot = target.transform.rotation;

		// Clamps the requested distance into [minDist, maxDist]; with the defaults, 8 becomes 6
		// and 0.5 becomes 1.
		if (newDistance > maxDist) 
		{
			distance = maxDist;
		} 
		else if (newDistance < minDist) 
		{
			distance = minDist;
		} 
		else 
		{
			distance = newDistance;
		}
		// The clamped distance also drives orthographicSize. Because the camera's forward points
		// at the target, stepping back along -forward keeps the view direction and puts the camera
		// exactly distance away.
		camera.orthographicSize = distance;
		transform.position = target.transform.position + -transform.forward * distance;
	}

	public void UpdateDistanceDelta (float delta)
	{
		// The zoom step is scaled by the allowed range. For example, delta 0.1 with
		// zoomSensitivity 0.5 and range 6 - 1 = 5 adds 0.25.
		UpdateDistance (distance + delta * sensitivityFactor * zoomSensitivity * (maxDist - minDist));
	}

	/// <summary>
	/// Only stores goal positions and does not set tweenTime, so nothing moves until a tween is
	/// started.
	/// </summary>
	public void SetIdealTargetPosition (Transform set, float dist)
	{
		idealTargetPosition = set.position;
		idealCameraPosition = set.position + dist * set.forward;
	}

	public void LookAt (Transform t)
	{
		// A null transform leaves every field unchanged; LookAtSelectableObject relies on this for
		// a null selectable.
		if (t == null)
			return;
		idealTargetPosition = t.position;

		initTargetPosition = target.transform.position;
		// The target takes t's rotation at once, so the camera's goal lies distance units along
		// t's forward from t's position.
		target.transform.rotation = t.rotation;
		tweenTime = totalTweenTime;

		idealCameraPosition = idealTargetPosition + target.transform.forward * distance;
		initCameraPosition = transform.position;
		transform.LookAt(target.transform);
	}

	public void LookAtSelectableObject (SelectableObject selectable)
	{
		if (selectable == null) 
		{
			LookAt (null);
			return;
		}
		idealTargetPosition = selectable.GetCenter().position;

		initTargetPosition = target.transform.position;
		target.transform.rotation = selectable.GetCenter().rotation;
		// Setting idealCameraDistance caps distance during the tween and fixes it at the end.
		idealCameraDistance = selectable.GetComponent<SelectableObject> ().idealObservationDistance;
		tweenTime = totalTweenTime;

		idealCameraPosition = selectable.GetCenter().position + selectable.GetCenter().forward * selectable.idealObservationDistance;
		initCameraPosition = transform.position;

		// Zoom limits are replaced by the selectable's own range for as long as it is being
		// viewed.
		minDist = selectable.minObservationDistance;
		maxDist = selectable.maxObservationDistance;

		transform.LookAt(target.transform);

		if (selectable.shouldLimitCameraRotation) 
		{
			LimitCameraAngles (selectable.minRotationX, selectable.maxRotationX, selectable.minRotationY, selectable.maxRotationY, selectable.GetCenter());
		} 
		else 
		{
			LimitCameraAngles (0, 0, 0, 0, null);
		}
	}

	public void SnapToSelectableObject (SelectableObject selectable)
	{
		// Snapping cancels any running tween.
		tweenTime = -1;

		// Moves target and camera immediately, with no tween, and sets distance directly instead
		// of deriving it.
		target.transform.position = selectable.GetCenter ().position;
		target.transform.rotation = selectable.GetCenter ().rotation;

		transform.position = selectable.GetCenter().position + selectable.GetCenter().forward * selectable.idealObservationDistance;

		minDist = selectable.minObservationDistance;
		maxDist = selectable.maxObservationDistance;
		distance = selectable.idealObservationDistance;

		transform.LookAt(target.transform);

		if (selectable.shouldLimitCameraRotation) 
		{
			LimitCameraAngles (selectable.minRotationX, selectable.maxRotationX, selectable.minRotationY, selectable.maxRotationY, selectable.GetCenter());
		} 
		else 
		{
			LimitCameraAngles (0, 0, 0, 0, null);
		}
	}

	public void LimitCameraAngles (float minX, float maxX, float minY, float maxY, Transform focus)
	{
		// minX is clamped to [-90, -2] and maxX to [2, 90]. Requests beyond ±90 store -91 or 91,
		// which CheckXRotationViable treats as unlimited yaw.
		if (minX < -90)
		{
			this.minX = -91;
		} 
		else if (minX > -2) 
		{
			this.minX = -2;
		} 
		else 
		{
			this.minX = minX;
		}

			// minY is forced into [-60, 15] and maxY into [15, 60]. For example, minY 20 becomes
			// 15 and maxY 10 becomes 15.
			if (minY < -60) 
			{
				this.minY = -60;
			} 
			else if (minY > 15) 
			{
				this.minY = 15;
			} 
			else 
			{
				this.minY = minY;
			}

			if (maxX > 90) 
			{
				this.maxX = 91;
			} 
			else if (maxX < 2) 
			{
				this.maxX = 2;
			} 
			else 
			{
				this.maxX = maxX;
			}

			if (maxY > 60) 
			{
				this.maxY = 60;
			} 
			else if (maxY < 15) 
			{
				this.maxY = 15;
			} 
			else 
			{
				this.maxY = maxY;
			}
			
		// A null focus disables both viability checks, which then always return true.
		pivot = focus;
	}

	/// <summary>
	/// Computes a signed yaw angle of the camera around the pivot. The angle is taken between
	/// pivot.forward and a direction built from the point EraserForAnnotation.ProjectQintoAB
	/// returns for the pivot's up axis and the camera position, and it is negated when that
	/// direction lies within 90° of pivot.right. A step x is refused only when it would push that
	/// angle past minX or maxX in x's own direction.
	/// </summary>
	private bool CheckXRotationViable (float x)
	{
		if (pivot == null || maxX >= 90 || minX <= -90)
		{
			return true;
		}
		Vector3 direction_Projected = EraserForAnnotation.ProjectQintoAB(pivot.position, pivot.position + pivot.up, transform.position);
		Vector3 direction_Vertical = transform.position + (pivot.position - direction_Projected);

		float angle = Vector3.Angle (pivot.forward, direction_Vertical - pivot.position);
		if (Vector3.Angle (pivot.right, direction_Vertical - pivot.position) < 90)
		{
			angle = -angle;
		}

		if (angle - x > maxX && x < 0) 
		{
			return false;
		} 
		else if (angle - x < minX && x > 0) 
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Uses the same horizontal-angle test as RotateCamera, but against the pivot limits. Looking
	/// down, angle plus y must lie strictly between minY and maxY: with minY 0 and maxY 15, angle
	/// 10 with y 3 passes, while y 6 gives 16 and fails. Looking up, only the -minY bound is
	/// checked.
	/// </summary>
	private bool CheckYRotationViable (float y)
	{
		if (pivot == null) 
		{
			return true;
		}

		Vector3 horizontalVec = transform.forward;
		horizontalVec.y = 0;
		if (transform.forward.y <= 0) 
		{
			if (Vector3.Angle (transform.forward, horizontalVec) + y < maxY && Vector3.Angle (transform.forward, horizontalVec) + y > minY) 
			{
				return true;
			}
		} 
		else if (transform.forward.y > 0) 
		{
			if (Vector3.Angle (transform.forward, horizontalVec) - y < - minY) 
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The camera's goal is the object's position, and the target's goal is distance units along
	/// the object's forward. Without a SelectableObject, idealCameraDistance is -1, so the final
	/// distance is measured instead of imposed.
	/// </summary>
	public void MoveCameraToSpot (GameObject obj)
	{
		if (obj != null) 
		{
			idealTargetPosition = obj.transform.position + obj.transform.forward * distance;
			idealCameraPosition = obj.transform.position;

			if (obj.GetComponent<SelectableObject> ()) 
			{
				idealCameraDistance = obj.GetComponent<SelectableObject> ().idealObservationDistance;
			} 
			else 
			{
				idealCameraDistance = -1;
			}
			initTargetPosition = target.transform.position;
			initCameraPosition = transform.position;
			tweenTime = totalTweenTime;
		}
	}

	/// <summary>
	/// Same as the overload above, but with an explicit distance that also becomes the cap and the
	/// final distance.
	/// </summary>
	public void MoveCameraToSpot (GameObject obj, float dist)
	{
		if (obj != null) 
		{
			idealTargetPosition = obj.transform.position + obj.transform.forward * dist;
			idealCameraPosition = obj.transform.position;
			idealCameraDistance = dist;

			initTargetPosition = target.transform.position;
			initCameraPosition = transform.position;
			tweenTime = totalTweenTime;
		}
	}

	private void UpdateTweenPositions ()
	{
		// The tween runs on real frame time, so its length is about totalTweenTime seconds
		// whatever the frame rate.
		tweenTime -= Time.deltaTime;

		if (tweenTime <= 0) 
		{
			transform.position = target.transform.position + -transform.forward * distance;
			// At the end, target and camera are placed exactly on their goals, which removes any
			// shortfall left by the last interpolation step.
			target.transform.position = idealTargetPosition;
			transform.position = idealCameraPosition;
			transform.LookAt (target.transform, Vector3.up);
			// A positive ideal distance wins; otherwise distance is taken from the final camera to
			// target gap, keeping later zoom and pan consistent.
			if (idealCameraDistance > 0) 
			{
				distance = idealCameraDistance;
			} 
			else 
			{
				distance = (transform.position - target.transform.position).magnitude;
			}
			tweenTime = -1;
		} 
		else 
		{
			// Elapsed fraction of the tween. With totalTweenTime 0.2 and 0.15 s left, it is 0.25.
			// Only the target's share uses the multiplier and the clamp; the camera below uses the
			// plain fraction.
			float ratio = targetTweenMultiplier * ((totalTweenTime - tweenTime) / totalTweenTime);
			if (ratio > 1) 
			{
				ratio = 1;
			}
			target.transform.position = initTargetPosition + (idealTargetPosition - initTargetPosition) * ratio;
			transform.position = initCameraPosition + (idealCameraPosition - initCameraPosition) * ((totalTweenTime - tweenTime) / totalTweenTime);
			
			// While tweening, distance tracks the live gap but never exceeds the ideal distance.
			if (idealCameraDistance > 0) 
			{
				distance = (transform.position - target.transform.position).magnitude;
				if (distance > idealCameraDistance) 
				{
					distance = idealCameraDistance;
				}
			}
			transform.LookAt (target.transform);
			isLooking = true;
		}
	}

	/**********************************************************
	 * Getters, Setters
	 **********************************************************/



	public float GetTweenTime ()
	{
		return this.tweenTime;
	}

	public void SetRotationSensitivity (float sensitivity)
	{
		rotSensitivity = sensitivity;
	}

	public float GetRotationSensitivity ()
	{
		return rotSensitivity;
	}

	public void SetDragSensitivity (float sensitivity)
	{
		dragSensitivity = sensitivity;
	}

	public float GetDragSensitivity ()
	{
		return dragSensitivity;
	}

	public void SetZoomSensitivity (float sensitivity)
	{
		zoomSensitivity = sensitivity;
	}

	public void SetSensitivityFactor (float factor)
	{
		sensitivityFactor = factor;
	}

	public void SetTweenTime (float time)
	{
		totalTweenTime = time;
	}

	public void SetTargetTweenMultiplier (float multiplier)
	{
		targetTweenMultiplier = multiplier;
	}

	/**********************************************************
	 * Other
	 **********************************************************/

	public GameObject GetTarget ()
	{
		return target;
	}

	/// <summary>
	/// Restores the last snapshot only when the camera has just left limitBounds after being inside
	/// it, so a camera that starts outside is not pulled back.
	/// </summary>
	private void LimitCameraToBounds()
	{ 
		if (limitBounds != null) 
		{
			if (!limitBounds.bounds.Contains(transform.position) && isInside) 
			{
				transform.position = lastCameraPos;
				transform.rotation = lastCameraRot;

				target.transform.position = lastTargetPos;
				target.transform.rotation = lastTargetRot;
			}
		}
	}

	/// <summary>
	/// Arguments come in the order max, then min; RotateCamera skips pitch entirely unless min is
	/// below max.
	/// </summary>
	public void SetGlobalYMinAndMax(float max, float min)
	{
		globalMaxY = max;
		globalMinY = min;
	}

	/// <summary>
	/// Renders one frame at the requested size into a temporary RenderTexture with a 24-bit depth
	/// buffer and copies it into a new RGB24 texture. The viewport is forced to full size during
	/// the render. Viewport, target texture and active render texture are reset afterwards, and the
	/// caller receives the new texture.
	/// </summary>
	public Texture2D SetViewToTexture (int width, int height)
	{
		Rect temp = camera.rect;

		camera.rect = new Rect (0, 0, 1, 1);

		RenderTexture rt = new RenderTexture(width, height, 24);
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
		camera.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenShot.Apply();
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		camera.rect = temp;
		return screenShot;
	}

}
