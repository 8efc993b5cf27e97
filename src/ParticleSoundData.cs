/*
 * Particle system and sound name string, plus a settable previous particle count.
 */
using UnityEngine;

internal interface ParticleSoundData
{
    ParticleSystem particleSys { get; }
    string soundToPlay { get; }
    int previousParticleNumber { get; set; }
}
