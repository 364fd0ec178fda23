using System;
using UnityEngine;

/// <summary>
/// Stores data about light changes at any one point of the animation
/// </summary>
[Serializable]
public class LightMark : TweenMark
{
    /// <summary>
    /// The light intensity to start with
    /// </summary>
    public float startIntensity;

    /// <summary>
    /// The light intensity to end with
    /// </summary>
    public float endIntensity;
}
