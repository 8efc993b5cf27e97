using UnityEngine;

/// <summary>
/// First component of a particle node: the spray of a multi-projectile effect, its angle, how
/// many projectiles over how many layers, and their particle systems.
/// </summary>
internal interface IMultiRaySprayHolder
{
    float __n629dbc0b0037c706cee59f5c();
    int __n1bcc6cf1144a38104a7c9d6f();
    int __n41074e0a412b25394391ed39();
    ParticleSystem[] __ncbc08d15f602949e5752d5f1();
}
