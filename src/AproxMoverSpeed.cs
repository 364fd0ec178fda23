/*
 * Sets each listed Mover's speed to the proximity amount times maxSpeed, from 0 when far to
 * maxSpeed when close.
 */
using UnityEngine;
using System.Collections.Generic;

public class AproxMoverSpeed : AproxProp {
	
	public List<Mover> targetMovers = new List<Mover>();
	public float maxSpeed = 1;

	protected override void SetPosition (float amount)
	{
		foreach (Mover mover in targetMovers) {
			mover.speed = amount * maxSpeed;
		}
	}
}
