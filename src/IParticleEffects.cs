/*
 * Gives particle systems and a bool array of emission states.
 */
using UnityEngine;

interface IParticleEffects
{
    ParticleSystem[] GetParticleSystems();
    bool[] GetEmissionStates();
}
