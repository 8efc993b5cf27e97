using UnityEngine;

/// <summary>
/// A projectile's sweep for this physics tick: the hit scan casts from its start to its end, which
/// the projectile tick engine sets from the flight (ProjectileMotion) each tick.
/// </summary>
internal interface IProjectileItemData
{
    Vector3 GetStartPosition();
    void SetStartPosition(Vector3 position);
    Vector3 GetEndPosition();
    void SetEndPosition(Vector3 position);
}
