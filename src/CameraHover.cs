using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Orbiting camera that keeps looking at a "CameraTarget" object; rotation, drag, zoom and tweens
/// all move that target and the camera together.
/// </summary>
public class CameraHover : MonoBehaviour 
{
	private const float defaultDistance = 3.0f;
	
	// define o deslocamento da camera
	private float xSpeed =  0.16f;
	private float ySpeed = 0.16f;
	private float dragSensitivity = 0.007f;
	private float rotSensitivity = 1.0f;
	private float zoomSensitivity = 0.5f;
	private float sensitivityFactor = 1;
	
	public float minDist = 1f;      // distancia minima do alvo
	public float maxDist = 6.0f;    // distancia maxima do alvo
	public float distance = defaultDistance;   // distancia atual entre o objeto e a camera

	//Distance in seconds between taps to be detected as a double tap.
	private const float doubleTapMaxDeltaTime = 0.2f;
	//Ponto focal da camera.
	private GameObject target;
	
	/// <summary>
	/// Singletons are cached in Initialize, so Awake, LateUpdate and the public getters call
	/// Initialize first if it has not run yet.
	/// </summary>
	private ModeManager modeManager;
	private InputManager inputManager;
	private UniqueLessonManager unique;

	#region Animation Follow
	private bool isFollowingAnimation = false;
	private GameObject animatedPos = null;
	private GameObject animatedTarget = null;
	#endregion
	
	float totalTweenTime = 0.2f;          // Tempo total que a transicao vai levar
	/// <summary>
	/// A negative value means no tween is running; LateUpdate and the movement methods test for
	/// &gt; 0 or &gt;= 0.
	/// </summary>
	float tweenTime = -1;                 // Tempo atual da transicao
	float targetTweenMultiplier = 1.0f;

	bool UIWasTouched = false;
	Vector3 lastPos;
	
	//Armazenam quais lugares da cena a câmera nao poderá ultrapassar
	float globalMaxY =  70;
	/// <summary>
	/// Pitch limits in degrees above and below the horizon; if min &gt;= max, CheckYRotationViable
	/// stops clamping.
	/// </summary>
	float globalMinY = -70;

	// armazena os limites da cena no eixo Y
	public float minX;
	public float minY;
	public float maxX;
	public float maxY;

	// Ponto que servira de pivot para os movimentos de rotacao
	Transform pivot = null;
	Vector2 referenceAngle;

	public BoxCollider limitBounds;
	/// <summary>
	/// Never set to false in the shown code, so LimitCameraToBounds always reverts a move that
	/// leaves limitBounds.
	/// </summary>
	bool isInside = true;
	Vector3 lastCameraPos;
	Quaternion lastCameraRot;
	Vector3 lastTargetPos;
	Quaternion lastTargetRot;
	
	bool initialized = false;
	
	void Awake ()
	{
		if (!initialized)
			Initialize();
	}
	
	void Initialize ()
	{
		initialized = true;
		modeManager = ModeManager.Instance;
		inputManager = InputManager.Instance;
		unique = UniqueLessonManager.Instance;

		// Reuses a scene object named "CameraTarget" if there is one, so other scripts that look
		// it up by name share the same focus point.
		target = GameObject.Find("CameraTarget");
		if (target == null) {
			target = new GameObject("CameraTarget");
			target.transform.position = Vector3.zero;
			target.transform.rotation = Quaternion.identity;
		}

		// Starts the camera "distance" units along the target's forward and facing back at it;
		// with the defaults that is 3 units from the origin.
		transform.position = target.transform.position + target.transform.forward * distance;
		transform.LookAt (target.transform);
	}
	
	void LateUpdate () {
		if (!initialized)
			Initialize();

		// Runs after Initialize, because modeManager stays null until then.
		if (modeManager.IsCameraLocked())
			return;

		// Following an animation cancels any pending tween on every frame, so the follow always
		// wins.
		if (isFollowingAnimation) {
			UpdatePositionToAnimatedObject();
			tweenTime = -1;
		}

		// Tween to camera changes if set (via LookAt() function)
		if (tweenTime > 0)
		{
			// While a tween runs, no user input is read that frame.
			UpdateTweenPositions();
			return;
		}
		else if (tweenTime <= 0)
		{
			tweenTime = -1;
		}
		
		// Ignore any camera movement requests
		if (modeManager.IgnoreCameraMoveInput()) {
			return;
		}

		// check if any gui was touched
		Camera reference = null;
		if (ReferenceManager.GetReference ("Camera") != null)
			reference = ReferenceManager.GetReference ("Camera").GetComponent<Camera> ();
		if (reference != null)
		{
			// The touch is ignored while the pointer is over UI. The flag is cleared on release,
			// but the frame still returns.
			UIWasTouched = CheckIfOverGUI.IsOverGUI (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			if (UIWasTouched) {
				if (Input.touchCount == 0 || !Input.GetMouseButton(0))
					UIWasTouched = false;
				return;
			}
		}


		//If we have moved manualy we should stop the animated position tracking
			if( inputManager.GetDrag().magnitude > 0 && isFollowingAnimation)
				FollowAnimatedObject (null, null);

		// A plain drag orbits the camera; when InputManager reports dragging, the camera pans
		// instead.
		if( !inputManager.IsDragging())
			RotateCamera(inputManager.GetDrag().x * xSpeed, -inputManager.GetDrag().y * ySpeed);
		else
			DragCamera(-inputManager.GetDrag().x * xSpeed, -inputManager.GetDrag().y * ySpeed);
		// Runs after the move so a position outside limitBounds can be rolled back in the same
		// frame.
		LimitCameraToBounds ();
	}
	
	public void RotateCamera (float x, float y) {
		if (modeManager.IsCameraLocked() 
			|| isFollowingAnimation 
			|| tweenTime > 0 
			|| unique.LockRotationForCamera()
		    )
		    return;

		// The rotation amounts are degrees per call, scaled by the user settings.
		x *= rotSensitivity * sensitivityFactor;
		y *= rotSensitivity * sensitivityFactor;
		
		x = CheckXRotationViable (x);
		if (x != 0)
			transform.RotateAround(target.transform.position, transform.up, x);
		
		y = CheckYRotationViable (y);

		if (y != 0) 
		{
			// calcula o angulo horizontal da camera
			Vector3 flatForward = transform.forward;
			flatForward.y = 0;
			
			// When looking down, the pitch is limited by globalMaxY; when looking up, by
			// -globalMinY. With the defaults a step is skipped once it would reach 70 degrees
			// either way.
			if (transform.forward.y <= 0)
			{
				if( Vector3.Angle(transform.forward, flatForward) + y < globalMaxY)
					transform.RotateAround(target.transform.position, transform.right, y);
			}
			else if ( transform.forward.y > 0)
			{
				if ( Vector3.Angle(transform.forward, flatForward) - y < -globalMinY)
					transform.RotateAround(target.transform.position, transform.right, y);
			}
		}
		// Passing Vector3.up removes roll that RotateAround around transform.right may have added.
		transform.LookAt (target.transform, Vector3.up);
	}
	
	// Drag the camera up down and around
	public void DragCamera (float x, float y) {
		if (modeManager.IsCameraLocked()
			|| isFollowingAnimation 
			|| tweenTime > 0 
			|| dragSensitivity == 0)
			return;		

		// The pan scales with distance, so on screen it moves at about the same speed at any zoom.
		x *= dragSensitivity * sensitivityFactor * distance;
		y *= dragSensitivity * sensitivityFactor * distance;
		
		Vector3 oldPos = transform.position;	
		transform.Translate(x, y, 0, Space.Self);
		
		// Update target position so it matches the new camera look direction
		oldPos = transform.position - oldPos;
		// The target moves by the same world offset as the camera, so the view direction stays the
		// same.
		target.transform.Translate(oldPos, Space.World);

		// Panning moves the camera away from the object's pivot, so the angle limits are cleared.
		LimitCameraAngles(0, 0, 0, 0, null);
	}
	
	// Zoom the camera in and out, but ensure that the distance is between minDist and maxDist
	public void UpdateDistance (float newDistance) {
		if (!initialized)
			Initialize();
		
		// Uses >= 0 instead of > 0, but tweenTime is -1 whenever no tween runs, so zoom is blocked
		// only during a tween.
		if (isFollowingAnimation 
			|| tweenTime >= 0 
			|| modeManager.IsCameraLocked())
			return;
		
		if (newDistance > maxDist) {
			distance = maxDist;
		}
		else if (newDistance < minDist) {
			distance = minDist;
		}
		else {
			distance = newDistance;
		}
		
		// We use as base distances implementation based in scale, so the z coordinate is ignored
		GetComponent<Camera>().orthographicSize = distance;
		// The camera moves along its own backward axis from the target, so its direction stays the
		// same while the distance changes.
		transform.position = target.transform.position + -transform.forward * distance;
	}
	
	public void UpdateDistanceDelta (float delta) {
		// The step is a share of the allowed range, for example delta 0.1 with zoom 0.5 and range
		// 1 to 6 gives 0.25 units.
		UpdateDistance( this.distance + (delta*sensitivityFactor) * zoomSensitivity * (maxDist - minDist) );
	}


	public void SetIdealTargetPosition (Transform set, float dist){
		idealTargetPosition = set.position;
		idealCameraPosition = set.position + set.forward * dist;
	}

	public void LookAt (Transform t) {
		if (modeManager.IsCameraLocked())
			return;

		if (t == null)
			return;

		idealTargetPosition = t.position;
		initTargetPosition = target.transform.position;
		// Copies the rotation right away, so the camera's end point uses the new forward and
		// target position with the current distance.
		target.transform.rotation = t.rotation;

		tweenTime = totalTweenTime;
		
		idealCameraPosition = idealTargetPosition + target.transform.forward * distance;
		initCameraPosition = transform.position;
		
		transform.LookAt(target.transform);
	}
	
	public void LookAtSelectableObject (SelectableObject selectable) {
		if (modeManager.IsCameraLocked())
			return;

		if(selectable == null)
		{
			LookAt(null);
			return;
		}
		
		idealTargetPosition = selectable.GetCenter().position;
		initTargetPosition = target.transform.position;
		target.transform.rotation = selectable.GetCenter().rotation;
		
		
		/// Adding this because GetComponent<SelectableObject Returns null with Discrete build.
		/// Not affecting compatibility with current scene, so I adopted it.
		idealCameraDistance = selectable.GetComponent<SelectableObject>().idealObservationDistance;
		tweenTime = totalTweenTime;
		
		idealCameraPosition = selectable.GetCenter().position + selectable.GetCenter().forward * selectable.idealObservationDistance;
		initCameraPosition = transform.position;
		
		// The zoom limits are swapped in at the start of the tween, before the camera has reached
		// the object.
		minDist = selectable.minObservationDistance;
		maxDist = selectable.maxObservationDistance;
		
		transform.LookAt(target.transform);

		if (selectable.shouldLimitCameraRotation) {
			LimitCameraAngles(
				selectable.minRotationX, 
				selectable.maxRotationX, 
				selectable.minRotationY, 
				selectable.maxRotationY, 
				selectable.GetCenter() );
		}
		else {
			LimitCameraAngles(0, 0, 0, 0, null);
		}
	}
	
	public void SnapToSelectableObject (SelectableObject selectable) {
		// Cancels a running tween so it cannot overwrite this instant placement.
		tweenTime = -1;
		target.transform.position = selectable.GetCenter().position;
		target.transform.rotation = selectable.GetCenter().rotation;
		
		transform.position = selectable.GetCenter().position + selectable.GetCenter().forward * selectable.idealObservationDistance;
		
		minDist = selectable.minObservationDistance;
		maxDist = selectable.maxObservationDistance;
		distance = selectable.idealObservationDistance;
		
		transform.LookAt(target.transform);
		
		if (selectable.shouldLimitCameraRotation) {
			LimitCameraAngles(
				selectable.minRotationX, 
				selectable.maxRotationX, 
				selectable.minRotationY, 
				selectable.maxRotationY, 
				selectable.GetCenter() );
		}
		else {
			LimitCameraAngles(0, 0, 0, 0, null);
		}
	}

    // Metodo para limitar o angulo que a camera pode alcancar
    // notar que as variaveis de controle das posicoes foram diferenciadas para poder travar
    // os eixos x e y
	public void LimitCameraAngles (float minX, float maxX, float minY, float maxY, Transform focus) {
		// limita a rotacao em torno do objeto em ateh 90 graus de diferenca para ambos os lados 
		if (minX < -90)
			this.minX = -91;
		else
			this.minX = minX;

		// Yaw limits above 90 are stored as ±91, and pitch limits are capped at ±60 degrees. All
		// zeros with a null focus turns the limits off.
		if (minY < -60)
			this.minY = -60;
		else
			this.minY = minY;

		if (maxX > 90)
			this.maxX = 91;
		else
			this.maxX = maxX;

		if (maxY > 60)
			this.maxY = 60;
		else
			this.maxY = maxY;
		
		pivot = focus;
	}
	
	// independentemente de estar olhando para norte, sul, leste, etc., a diferenca entre maxX e minX vai permanecer.
	// esta acao eh executada no eixo vertical (x)
	float CheckXRotationViable (float x) {
		if (pivot == null)
			return x;

		// Projects the camera onto the pivot's up axis, then moves it to the pivot's height, so
		// the yaw angle is measured flat around the pivot.
		Vector3 yProjection = EraserForAnnotation.ProjectQintoAB(pivot.position
		                                                         , pivot.position + pivot.up
		                                                         , transform.position);
		Vector3 idealPosition = transform.position + (pivot.position - yProjection );
		float angle = Vector3.Angle(pivot.forward,idealPosition-pivot.position);

		// The angle is made negative on the pivot's right side, so it runs from -180 to 180 around
		// pivot.forward.
		if (Vector3.Angle(pivot.right,idealPosition-pivot.position) < 90)
			angle = -angle;

		// Instead of blocking the step, it returns only what is left up to the limit, so the
		// camera stops exactly at the edge.
		if (angle - x > maxX && x < 0)
			return angle - maxX;
		if (angle - x < minX && x > 0)
				return angle - minX;
		
		

		return x;
	}
	
	// Limita o angulo da camera em graus em torno de uma ancora no eixo horizontal (y)
	float CheckYRotationViable (float y) {
		if (globalMinY >= globalMaxY)
			return y;

		if (pivot == null)
			return y;
		// calcula o angulo horizontal da camera
		Vector3 flatForward = transform.forward;
		flatForward.y = 0;
		float vAngle = Vector3.Angle(transform.forward, flatForward);

		 if (transform.forward.y <= 0)
		 {
				if(vAngle + y > maxY)
				   return maxY - vAngle;
				if(vAngle + y < minY)
				   return minY - vAngle;
		  }
		else if ( transform.forward.y > 0)
		{
			// When looking up, only the minY side is checked.
			if( vAngle - y > -minY)
				return vAngle + minY;
		}
		return y;
	}
	
	/// <summary>
	/// Following node animation related command
	/// </summary>
	/// <param name="position">Animated Position.</param>
	/// <param name="target">Animated target position.</param>
	public void FollowAnimatedObject(GameObject position, GameObject target) {
		if (modeManager != null && modeManager.IsCameraLocked())
			return;
		
		if(position != null && target != null ) {
			isFollowingAnimation = true;
			this.animatedPos = position;
			this.animatedTarget = target;
		} else {
			isFollowingAnimation = false;
			this.animatedPos = null;
			this.animatedTarget = null;
		}
	}
	
	public void MoveCameraToSpot (GameObject obj) {
		if( obj != null) {
			idealTargetPosition = obj.transform.position + obj.transform.forward * distance;
			idealCameraPosition = obj.transform.position;
			
			if( obj.GetComponent<SelectableObject>())
				idealCameraDistance = obj.GetComponent<SelectableObject>().idealObservationDistance;
			else
				idealCameraDistance = -1;
			
			initTargetPosition = target.transform.position;
			initCameraPosition = transform.position;
			tweenTime = totalTweenTime;
		}
	}

	public void MoveCameraToSpot (GameObject obj, float dist) {
		if( obj != null) {
			idealTargetPosition = obj.transform.position + obj.transform.forward * dist;
			idealCameraPosition = obj.transform.position;		
			idealCameraDistance = dist;
			initTargetPosition = target.transform.position;
			initCameraPosition = transform.position;
			tweenTime = totalTweenTime;
		}
	}
	
	// Updates position and target position with the providade objects
	void UpdatePositionToAnimatedObject() {
		// Following stops by itself once either object is gone or the position object is inactive.
		if (animatedPos == null || animatedTarget == null || !animatedPos.activeInHierarchy) {
			isFollowingAnimation = false;
			return;
		}
			
		target.transform.position = animatedTarget.transform.position;
		transform.position = animatedPos.transform.position;
		transform.LookAt(target.transform);
		// Keeps distance in step, so zoom continues from the followed spot after the follow ends.
		distance = Vector3.Distance(target.transform.position, transform.position);

	}
	
	Vector3 idealTargetPosition;
	Vector3 initTargetPosition;
	public Vector3 idealCameraPosition;
	public Vector3 initCameraPosition;
	float idealCameraDistance;
	
	// Updates camera position and target position
	void UpdateTweenPositions () {
		tweenTime -= Time.deltaTime;
		// On the last tick the camera and target jump to their exact end points, which covers
		// frame steps that overshoot the time.
		if (tweenTime <= 0)
		{
			// Camera XZ Position + Distance (Y Angle).
			transform.position = target.transform.position + -transform.forward * distance;
			// Camera Y Position (Pitch Angle).
			target.transform.position = idealTargetPosition;
			transform.position = idealCameraPosition;
			
			// Camera LookAt
			transform.LookAt(target.transform, Vector3.up);
			
			// A value <= 0 means no ideal distance was given, so distance is measured from the
			// final positions.
			if (idealCameraDistance > 0)
				distance = idealCameraDistance;
			else
				distance = (transform.position - target.transform.position).magnitude;
			
			tweenTime = -1;
			return;
		}
		
		// The target can move faster than the camera; for example with a multiplier of 2 it
		// arrives halfway through the tween and then stays capped at 1.
		float multiplier = targetTweenMultiplier * ( (totalTweenTime-tweenTime) / (totalTweenTime) );
		if (multiplier > 1) multiplier = 1;

		
		target.transform.position = initTargetPosition +    (idealTargetPosition - initTargetPosition)* multiplier;
		transform.position = initCameraPosition + (idealCameraPosition - initCameraPosition)* ((totalTweenTime-tweenTime) / (totalTweenTime));
		
		if (idealCameraDistance > 0)
		{
			distance = (transform.position - target.transform.position).magnitude;
			
			if (distance > idealCameraDistance)  
				distance = idealCameraDistance; 
		}
		
		transform.LookAt(target.transform);
	}
	
	public float GetTweenTime () {
		if (!initialized)
			Initialize();
		return tweenTime;
	}
	
	public void SetRotationSensitivity (float sensitivity) {
		rotSensitivity = sensitivity;
	}
	
	public float GetRotationSensitivity () {
		return rotSensitivity;
	}
	
	public void SetDragSensitivity (float sensitivity) {
		dragSensitivity = sensitivity;
	}
	
	public float GetDragSensitivity () {
		return dragSensitivity;
	}
	
	public void SetZoomSensitivity (float sensitivity) {
		zoomSensitivity = sensitivity;
	}

	public void SetSensitivityFactor (float factor) {
		sensitivityFactor = factor;
	}

	public void SetTweenTime (float time) {
		totalTweenTime = time;
	}

	public void SetTargetTweenMultiplier (float multiplier) {
		targetTweenMultiplier = multiplier;
	}
	
	public GameObject GetTarget () {
		if (!initialized)
			Initialize();
		
		return target;
	}

	void LimitCameraToBounds () {
		if (limitBounds != null)
		{
			// Restores the last pose that was inside the bounds. On the first frame that pose is
			// still all zeros.
			if(!limitBounds.bounds.Contains(transform.position) && isInside)
			{
				transform.position = lastCameraPos;
				transform.rotation = lastCameraRot;
				target.transform.position = lastTargetPos;
				target.transform.rotation = lastTargetRot;
			}

			lastCameraPos = transform.position;
			lastCameraRot = transform.rotation;
			lastTargetPos = target.transform.position;
			lastTargetRot = target.transform.rotation;
		}
	}

	public void SetGlobalYMinAndMax(float max, float min) {
		globalMaxY = max;
		globalMinY = min;
	}
	
	// Capture the current camera view
	public Texture2D SetViewToTexture (int width, int height) {
		// Forces a full-viewport rect so the whole texture is filled, then restores the old rect
		// afterwards.
		Rect tempCamera = GetComponent<Camera> ().rect;
		GetComponent<Camera> ().rect = new Rect (0, 0, 1, 1);
		RenderTexture screenShot = new RenderTexture(width, height,24);
		GetComponent<Camera>().targetTexture = screenShot;
		
		Texture2D screenShotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
		GetComponent<Camera>().Render();
		// ReadPixels reads from the active RenderTexture, so this must be set before the read and
		// cleared after.
		RenderTexture.active = screenShot;
		screenShotTexture.ReadPixels(new Rect(0, 0, width, height),0,0);
		screenShotTexture.Apply();
		
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		// The temporary render texture is freed here; the caller owns the Texture2D that is
		// returned.
		Destroy(screenShot);
		GetComponent<Camera> ().rect = tempCamera;
		return screenShotTexture;
	}
}
