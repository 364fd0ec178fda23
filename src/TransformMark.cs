using System;
using UnityEngine;

/// <summary>
/// Stores data about changes in transform properties like position, scale and rotation
/// </summary>
[Serializable]
public class TransformMark : TweenMark
{
    /// <summary>
    /// The transform to start off with
    /// </summary>
    public Transform startTransform;

    /// <summary>
    /// the transform to end at
    /// </summary>
    public Transform endTransform;
}
