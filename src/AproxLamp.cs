/*
 * Sets the LightFade's finalIntensity to the proximity amount times finalIntensity, so amount 0.5
 * gives half.
 */
using UnityEngine;

public class AproxLamp : AproxProp
{
	public LightFade targetLight;
	public float finalIntensity = 5;

	protected override void SetPosition (float amount)
	{	
		if (targetLight != null) {
			targetLight.finalIntensity = amount * finalIntensity;
		}
	}
}
