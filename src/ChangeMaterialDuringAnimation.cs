using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A script that changes the material at various points of the animation
/// </summary>
public class ChangeMaterialDuringAnimation : Tween
{
    /// <summary>
    /// A list of all the different points at which materials need to be changed
    /// </summary>
    public List<AnimationMaterialMark> marks;

    #region Lifecycle Methods

    private void Start()
    {
        // The base Start reads _marks, so it must be set before base.Start() runs.
        _marks = marks;
        base.Start();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Calculates the material that the target should have
    /// </summary>
    public override void Calculate()
    {
        // The whole material is swapped at the mark; nothing is blended.
        gameObject.renderer.material = ((AnimationMaterialMark)currentMark).material;
    }

    /// <summary>
    /// Does nothing when the animation is idle
    /// </summary>
    public override void Idle()
    {
    }

    #endregion
}
