using System;
using UnityEngine;

/// <summary>
/// Stores data about a change in material at a certain time in the animation
/// </summary>
[Serializable]
public class AnimationMaterialMark : TweenMark
{
    /// <summary>
    /// The new material that is to be used
    /// </summary>
    public Material material;
}
