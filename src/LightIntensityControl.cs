using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class that controls the light intensity including applying any changes needed at various stages of
/// the animation
/// </summary>
public class LightIntensityControl : Tween
{
    /// <summary>
    /// A list of all the various lights
    /// </summary>
    public Light[] lights;

    /// <summary>
    /// A list of marks holding the data about light intensity changes at various points during the
    /// animation
    /// </summary>
    public List<LightMark> marks;

    /// <summary>
    /// A set of instructions that are executed on the scene Start method.
    /// </summary>
    private void Start()
    {
        _marks = marks;
        base.Start();
    }

    /// <summary>
    /// The method that calculates and determines the new light intensities that are to be applied
    /// to the lights
    /// </summary>
	public override void Calculate()
    {
        float percentage = GetDeviation();
        var mark = (LightMark)currentMark;
        
        // Every light gets the same value: start 0.5 and end 2 at 0.5 give 1.25.
        foreach (var l in lights)
        {
            l.intensity = mark.startIntensity + (mark.endIntensity - mark.startIntensity) * percentage;
        }
    }


    /// <summary>
    /// Changes the light intensity values to idle at the end of the animation
    /// </summary>
    public override void Idle()
    {
        // Idle puts the lights back to the start intensity of the last active mark.
        var mark = (LightMark)currentMark;

        foreach (var l in lights)
        {
            l.intensity = mark.startIntensity;
        }
    }
}
