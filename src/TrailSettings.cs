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
    // The trail's full time, which a trail cut short when its part is switched off is set back to.
    float GetFullTrailTime();
    // Set when the trail fade engine takes the trail in.
    void __nf8b960a785991f84cffce757(bool value);
}
