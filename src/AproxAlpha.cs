/*
 * Maps the proximity amount from AproxProp onto the alpha of each listed renderer's material. When
 * targetAnimation is set, it also scrubs that animation to the same normalized time and pauses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AproxAlpha : AproxProp{
	public AnimatorControl targetAnimation;
	public List<Renderer> targetRenderes = new List<Renderer>();
	protected override void SetPosition (float amount)
	{
		SetAllTransparence(amount);
		
		if (targetAnimation != null) {
			targetAnimation.PlayAnimationAtNormalizedTime(amount);
			targetAnimation.DelayedPause();
		}
	}

	private void SetAllTransparence (float amount)
	{
		foreach (Renderer target in targetRenderes) {
			SetTransparence(amount, target);			
		}
	}

	private void SetTransparence (float amount, Renderer target)
	{
		// The color is only written back when its alpha differs from amount.
		if (target.material.color.a != amount) {
			Color _color = target.material.color;
			_color.a = amount;
			target.material.color = _color;
		}
	}
}
