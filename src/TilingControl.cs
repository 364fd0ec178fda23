/*
 * Animates the texture tiling of the renderer's material from each TileMark's start value to its
 * end value, with the Tween base supplying the current mark and its progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TilingControl : Tween {
	
	public List<TileMark> marks;
	
	// Use this for initialization
	void Start () {
		_marks = marks;
		base.Start();
	}
	
	public override void Calculate () {
		float deviation = GetDeviation();
		
		TileMark curr = (TileMark) currentMark;
		// Linear blend: a deviation of 0.5 between (1,1) and (3,1) gives (2,1).
		renderer.material.mainTextureScale = curr.startTile + (curr.endTile - curr.startTile)*deviation;
	}
	
	public override void Idle () {
		renderer.material.mainTextureScale = ((TileMark) currentMark).endTile;
	}
}

[System.Serializable]
public class TileMark : TweenMark {
	public Vector2 startTile;
	public Vector2 endTile;	
}
