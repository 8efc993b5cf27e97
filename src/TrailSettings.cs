using UnityEngine;

/// <summary>
/// Component of a projectile with a trail: the trail renderer and its object, the object hidden on
/// a hit, and the countdown before a spent projectile is reset.
/// </summary>
internal interface TrailSettings
{
    TrailRenderer projectileTrail { get; }
    GameObject trailRendererObject { get; }
    GameObject disableOnHit { get; }
    float disableCountdown { get; set; }
}
