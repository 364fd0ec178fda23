using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stores data about color changes at a particular frame
/// </summary>
[Serializable]
public class ColorMark : TweenMark
{
    /// <summary>
    /// Color to start from
    /// </summary>
    public Color startColor;

    /// <summary>
    /// Color to end at
    /// </summary>
    public Color endColor;

    /// <summary>
    /// Properties in the shader that should also be changed, in addition to color
    /// </summary>
    public List<string> properties;
}
