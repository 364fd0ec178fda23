using UnityEngine;

/// <summary>
/// A token answers the dock whose object name equals target, by dragging onto it or clicking it
/// while selected. When the answer is wrong, it returns to a start marker.
/// </summary>
public class SlotToken : MonoBehaviour 
{
	public string target;
	public Camera cameraOn;
	private DragObjectAlongPlane dragPlane;
	private Transform startPosition;
	private Mover mover;
	public ColorFade wrongAnswer;
	public ColorFade highlight;
	public SlotTokenManager manager;
	public Renderer render;
	public float maxDistance = 100000;
	private bool finished;
	private bool initizalided;

	void Start() {
		
		// Checks if the camera exists
		if(cameraOn == null) {
			cameraOn = Camera.main;
		}
		
		// Adds the drag to the page
		dragPlane = GetComponent<DragObjectAlongPlane>();
		if(!dragPlane) {
			dragPlane = gameObject.AddComponent<DragObjectAlongPlane>();
		}
		
		// Sets up the drag by collider
		DragByCollider drag = GetComponent<DragByCollider>();
		if(drag == null)
			drag = gameObject.AddComponent<DragByCollider>();
		drag.targetCamera = cameraOn;
		mover = GetComponent<Mover>();
		
		// Sets the render
		if(render == null)
			render = renderer;
		
		// Sets the render of each token
		ColorFade[] cfs = GetComponents<ColorFade>();
		foreach(ColorFade cf in cfs)
			cf.render = render;
		
		SetStartPosition();
		// Tokens only join the manager's list here. The manager's first OnEnable runs before any
		// Start, so its first shuffle sees none of them.
		manager.RegisterToken(this);
		initizalided = true;
	}

	public void OnEnable() {
		// OnEnable also runs before Start on first activation, when the start marker and
		// components are not ready, so only later re-enables reset.
		if(initizalided)
			Reset();
	}

	public void Reset() {
		// Snaps back without animation or the wrong-answer fade, but still reports a wrong answer
		// to the manager.
		GotWrong(false);
	}

	public void SetStartPosition() {
		if(startPosition == null) {
			// Created once and reused. It sits under the token's original parent, so it stays put
			// while the token is parented to a dock.
			startPosition = new GameObject(name+"_StartPosition").transform;
			startPosition.parent = transform.parent;
			SetLayerRecursively(startPosition.gameObject, gameObject.layer);
		}
		
		startPosition.position = transform.position;
		startPosition.localScale = transform.localScale;
		startPosition.localRotation = transform.localRotation;
	}

	// Begins the drag along the plane
	public void WasClicked(Vector2 mousePos) {
		// The drag plane passes through the token and faces the camera, so dragging keeps the
		// token at its current depth.
		dragPlane.planeOrigin = transform.position;
		dragPlane.planeNormal = cameraOn.transform.forward;
	}
	
	// Sets the token on the manager
	public void SingleClick(Vector2 mousePos) {
		manager.ClickToken(this);
	}
	
	// Sees if brough back to set as an answer or a bad one
	public void DragEnd(Vector2 pos) {
		Transform target = GetHit(pos);
		if(target != null) {
			GoToTarget(target);
		}
		else {
			GotWrong();
		}
	}
	
	// Unselects when dragged
	public void WasDragged(Vector2 pos) {
		manager.UnselectToken();
	}
	
	// Gets the hit on a collider that is a dock
	private Transform GetHit(Vector2 pos) {
		Ray ray = cameraOn.ScreenPointToRay(pos);
		// RaycastAll results are not ordered by distance, so the first dock that accepts wins, not
		// the nearest one.
		RaycastHit[] hits = Physics.RaycastAll(ray, maxDistance);
		if(hits.Length > 0) {
			foreach(RaycastHit hit in hits) {
				Transform dad = hit.collider.transform;
				SlotDock dock = hit.collider.gameObject.GetComponent<SlotDock>();
				if(dock != null) {
					// SetAnswer is the test itself, so an accepting dock already holds this token
					// before it moves.
					bool setted = dock.SetAnswer(this);
					if(setted)
						return dad;
				}
			}
		}
		return null;
	}

	// Checks if it's the correct Answer to the Task
	public bool IsTarget(Transform suspect) {
		
		// Matching is by object name only, so dock names must equal target exactly.
		if(suspect.name == target) 
			return true;
		return false;
	}

	// Goes to the target
	public void GoToTarget(Transform target) {
		GoToTarget(target, false);
	}

	// Goes to the target, sets the parent and rotates too
	public void GoToTarget(Transform target, bool rotate) {
		transform.parent = target;
		SetLayerRecursively(transform.gameObject, target.gameObject.layer);
		// Set before the move so ColorFadeEnd does not unlock the highlight of a placed token.
		finished = true;
		target.gameObject.SendMessage("Finish", SendMessageOptions.DontRequireReceiver);
		manager.PrepareNext();
		
		Quaternion want = Quaternion.identity;
		if(rotate)
			want = target.localRotation;
		// Scale one is local to the dock. Rotation is identity unless rotate is set.
		MoveTo(target.position, Vector3.one, want, true);
		
		// A placed token takes no more clicks or drags until GotWrong turns the collider back on.
		collider.enabled = false;
	}

	// Return to the start if bad
	public void GotWrong() {
		GotWrong(true);
	}

	// Return to the start
	public void GotWrong(bool play) {
		
		// The parent is restored first because MoveTo builds its mover targets under the current
		// parent.
		transform.parent = startPosition.parent;
		
		if(play)
			MoveTo(startPosition.position, startPosition.localScale, startPosition.localRotation, true);
		else {
			transform.position = startPosition.position;
			transform.localScale = startPosition.localScale;
			transform.localRotation = startPosition.localRotation;
		}
		
		finished = false;
		SetLayerRecursively(transform.gameObject, startPosition.gameObject.layer);
		if(wrongAnswer != null && play) {
			wrongAnswer.Play();
			if(highlight != null) {
				highlight.Stop();
				// The highlight stays locked while the wrong-answer fade plays. ColorFadeEnd
				// unlocks it again only while the token is unplaced.
				highlight.Lock();
			}
		}
		
		// This runs on every return, animated or not, so each call uses up one of the manager's
		// tries.
		manager.WrongAnswer();
		collider.enabled = true;
	}

	// Sets mover to do the errand
	private void MoveTo(Vector3 endPos, Vector3 endScale) {
		MoveTo(endPos, endScale, Quaternion.identity, false);
	}

	// Sets mover to do the errand
	private void MoveTo(Vector3 endPos, Vector3 endScale, Quaternion endRotation, bool useRotation) {
		
		// Defines target variations to the mover
		Transform start = new GameObject("StartMoverTarget"+name).transform;
		Transform end = new GameObject("EndMoverTarget"+name).transform;
		start.parent = transform.parent;
		end.parent = transform.parent;
		
		start.position = transform.position;
		start.localScale = transform.localScale;
		start.localRotation = transform.localRotation;
		
		end.position = endPos;
		end.localScale = endScale;
		
		// Gets and prepares the mover
		mover.startPos = start;
		mover.endPos = end;
		
		if(useRotation) {
			start.localRotation = transform.localRotation;
			end.localRotation = endRotation;
			mover.rotation = true;
		}
		
		// Plays the mover
		mover.Play();
	}

	// Checks if should unlock the highligh depending if finished or not
	private void ColorFadeEnd() {
		if(!finished) {
			highlight.Unlock();
		}
	}
	
	// Checks the answer by it's name
	// Lock for it's answer if answered correct
	// Resets if bad
	public bool CheckAnswer(SlotDock answer) {
		// A wrong dock is cleared before the token leaves it.
		if(answer.name != target) {
			answer.RemoveAnswer();
			GotWrong();
			return false;
		}
		return true;
	}
	
	// Does the recursive effect over child of a dock
	private void SetLayerRecursively(GameObject obj, int newLayer) {
		if (null == obj) {
			return;
		}
		
		obj.layer = newLayer;
		
	    foreach (Transform child in obj.transform) {
	        if (null == child) 
				continue;
	
	        SetLayerRecursively(child.gameObject, newLayer);
	    }
	}
}
