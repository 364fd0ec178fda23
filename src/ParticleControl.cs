/*
 * Turns a particle system's emission on or off according to the mark that is current on the
 * animation timeline.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleControl : Tween
{
    public ParticleSystem emiter;
    public List<ParticleMark> marks;

    private void Start()
    {
        // Without an emitter on this object it logs an error and removes itself, skipping
        // base.Start.
        if (emiter == null)
        {
            emiter = GetComponent<ParticleSystem>();
            if (emiter == null)
            {
                Debug.LogError("No ParticleSystem found in " + name);
                Destroy(this);
                return;
            }
        }

        _marks = marks;
        base.Start();
    }

    public override void Calculate()
    {
        emiter.enableEmission = ((ParticleMark)currentMark).emitParticle;
    }

    public override void Idle()
    {
    }
}
