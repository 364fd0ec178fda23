/*
 * Emits smoke from this object's particle system while a mark is current and stops emission when
 * the marks are left.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmokeControl : Tween
{
    public List<SmokeMark> marks;

    private void Start()
    {
        _marks = marks;
        base.Start();
        // Follows base.Start, whose Calculate for a mark at frame 0 turns emission on.
        gameObject.GetComponent<ParticleSystem>().enableEmission = false;
    }

    public override void Calculate()
    {
        gameObject.GetComponent<ParticleSystem>().enableEmission = true;
    }

    public override void Idle()
    {
        if (gameObject.GetComponent<ParticleSystem>().enableEmission)
        {
            gameObject.GetComponent<ParticleSystem>().enableEmission = false;
        }
    }
}
