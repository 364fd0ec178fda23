/*
 * Shows or hides this object's renderer while the animation is in a mark, using that mark's
 * rendererActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class RendererControl : Tween
	{
	public List<RendererMark> marks;

	private void Start()
	{
		_marks = marks;
		base.Start();
	}

	public override void Calculate()
	{
		gameObject.renderer.enabled = ((RendererMark)currentMark).rendererActive;
	}

	public override void Idle()
	{

	}
	}
