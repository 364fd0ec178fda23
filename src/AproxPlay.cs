/*
 * Places each listed Mover at the proximity fraction of its endTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class AproxPlay : AproxProp
{
	public List<Mover> moverList = new List<Mover>();

	protected override void SetPosition (float amount)
	{
		foreach (Mover mover in moverList) {
			mover.PutInTime(mover.endTime * amount);
		}
	}
}
