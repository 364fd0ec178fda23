using System;
using UnityEngine;

/// <summary>
/// Stores data about color changes at a particular frame
/// </summary>
[Serializable]
public class ColorMarkM : TweenMark
{
    /// <summary>
    /// Color to start from
    /// </summary>
    public Material startColor;

    /// <summary>
    /// Color to end at
    /// </summary>
    public Material endColor;
}
