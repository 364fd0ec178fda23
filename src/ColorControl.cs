using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class that controls the colors used on the material of the object it is attached to
/// and changes the colors where needed at various points in the animation
/// </summary>
public class ColorControl : Tween
{
    /// <summary>
    /// A list of ColorMarks holding the data about color changes at various points of the animation
    /// </summary>
    public List<ColorMark> marks;

    #region Lifecycle Methods

    private void Start()
    {
        _marks = marks;
        base.Start();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Calculates the changes to be made to the materials
    /// </summary>
    public override void Calculate()
    {
        // The fraction of the current mark already passed, e.g. 0.5 halfway through.
        var percentage = GetDeviation();
        var mark = (ColorMark)currentMark;
        // Each channel is blended linearly: red 0.2 to 1.0 at 0.5 gives 0.6.
        var newColor = new Color(
            mark.startColor.r + (mark.endColor.r - mark.startColor.r) * percentage,
            mark.startColor.g + (mark.endColor.g - mark.startColor.g) * percentage,
            mark.startColor.b + (mark.endColor.b - mark.startColor.b) * percentage,
            mark.startColor.a + (mark.endColor.a - mark.startColor.a) * percentage);

        // renderer.material gives this renderer its own material instance, so other objects
        // sharing the material keep their color.
        renderer.material.color = newColor;

        if (mark.properties.Count > 0)
        {
            foreach (var prop in mark.properties)
            {
                // Property names the shader lacks are skipped.
                if (renderer.material.HasProperty(prop))
                {
                    renderer.material.SetColor(prop, newColor);
                }
            }
        }
    }

    /// <summary>
    /// Sets the color values to the idle color at the end of the animation
    /// </summary>
    public override void Idle()
    {
        // Idle sets only the main color to endColor; the listed properties keep their last blended
        // value.
        renderer.material.color = ((ColorMark)currentMark).endColor;
    }

    #endregion
}
