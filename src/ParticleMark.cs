using System;

/// <summary>
/// Marks the points during the animation at which a particle system starts emmiting particles
/// </summary>
[Serializable]
public class ParticleMark : TweenMark
{
    /// <summary>
    /// try means start particle and false turns of particle
    /// </summary>
    public bool emitParticle;
}
