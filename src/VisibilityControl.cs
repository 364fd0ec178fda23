/*
 * Fades this object's material alpha between each mark's startAlpha and endAlpha, leaving the
 * color channels untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisibilityControl : Tween
{
    public List<VisibilityMark> marks;

    private void Start()
    {
        _marks = marks;
        base.Start();
    }

    public override void Calculate()
    {
        float percentage = GetDeviation();
        var mark = (VisibilityMark)currentMark;
        Color newColor = renderer.material.color;
        newColor.a = mark.startAlpha + (mark.endAlpha - mark.startAlpha) * percentage;
        renderer.material.color = newColor;
    }

    /// <summary>
    /// Leaves alpha at endAlpha when the marks are left; FindMark calls this right after a final
    /// Calculate.
    /// </summary>
    public override void Idle()
    {
        Color col = renderer.material.color;
        col.a = ((VisibilityMark)currentMark).endAlpha;
        renderer.material.color = col;
    }
}
