using UnityEngine;

/// <summary>
/// First component of a particle node: the spray of a multi-projectile effect, its angle, how
/// many projectiles over how many layers, and their particle systems.
/// </summary>
internal interface IMultiRaySprayHolder
{
    float GetSprayAngle();
    int GetRayCount();
    int GetLayerCount();
    ParticleSystem[] GetParticleSystems();
}
