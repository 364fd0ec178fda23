using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class that controls the colors used on the material of the object it is attached to
/// and changes the colors where needed at various points in the animation
/// </summary>
public class ColorControlM : Tween
{
    /// <summary>
    /// A list of ColorMarks holding the data about color changes at various points of the animation
    /// </summary>
    public List<ColorMarkM> marks;

    /// <summary>
    /// Extra shader color properties set with the main color; here they apply to every mark.
    /// </summary>
    public List<string> properties = new List<string>();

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
        var percentage = GetDeviation();
        var col = (ColorMarkM)currentMark;
        // Only the main color of each mark's material is read; the materials are never assigned.
        var start = col.startColor.color;
        var end = col.endColor.color;
        var newColor = new Color(
           start.r + (end.r - start.r) * percentage,
           start.g + (end.g - start.g) * percentage,
           start.b + (end.b - start.b) * percentage,
           start.a + (end.a - start.a) * percentage);

        renderer.material.color = newColor;

        if (properties.Count > 0)
        {
            foreach (var prop in properties)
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
        // Idle sets only the main color; the listed properties keep their last blended value.
        renderer.material.color = ((ColorMarkM)currentMark).endColor.color;
    }

    #endregion
}
