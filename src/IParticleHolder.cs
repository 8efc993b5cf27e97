/*
 * One ParticleSystem for segments and an array for capture, both read-only properties.
 */
using UnityEngine;

interface IParticleHolder
{
    ParticleSystem segmentParticleSystem { get; }
    ParticleSystem[] captureParticleSystem { get; }
}
