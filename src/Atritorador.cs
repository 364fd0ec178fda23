/*
 * Builds an amount from how far target moves each frame, scaled by speed, minus degeneration per
 * second, and floors it at zero. The amount sets the alpha of each renderer in toFade to amount /
 * fullAlpha. Reaching fullAlpha * moveAtPerc plays the movers forward once, and falling below that
 * plays them in reverse once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Atritorador : MonoBehaviour {

	public float min;
	public float speed = 1;
	public float fullAlpha = 10;
	public List<Renderer> toFade = new List<Renderer>();
	public Transform target;
	private Vector3 lastPosition;
	private float amount;
	public float degeneration;
	private bool up = false;
	public List<Mover> movers = new List<Mover>();

	public float moveAtPerc = 1;

	void Start ()
	{
		if (target == null) {
			Destroy(this);
			return;
		}

		lastPosition = target.position;
	}

	void Update (){
		amount += (lastPosition - target.position).magnitude * speed;
		amount -= degeneration * Time.deltaTime;

		lastPosition = target.position;

		foreach (Renderer b in toFade) {
			Color _color = b.material.color;
			_color.a = amount / fullAlpha;
			b.material.color = _color;
		}

		if (amount >= fullAlpha * moveAtPerc) {
			if (!up) {
				up = true;
				foreach(Mover mover in movers) {
					mover.Play(false);
				}
			}
		} else {
			if (up) {
				up = false;
				foreach(Mover mover in movers) {
					mover.Play(false, true);
				}
			}
		}

		if (amount < 0) {
			amount = 0;
		}
	}

	/// <summary>
	/// Re-enabling starts again from zero with the movers stopped.
	/// </summary>
	void OnEnable() {
		amount = 0;
		up = false;
		foreach (Mover mover in movers) {
			mover.Stop();
		}
	}
}
