/*
 * Scrubs each listed Mover to the same fraction of its endTime as the proximity amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class AproxMover : AproxProp {

	public List<Mover> targetMovers = new List<Mover>();

	protected override void SetPosition (float amount)
	{
		foreach (Mover mover in targetMovers) {
			mover.PutInTime(amount * mover.endTime);
		}
	}
}
