using UnityEngine;

/// <summary>
/// The direction of a weapon's next shot, set whether or not the shot is let through.
/// </summary>
interface IShotDirectionComponent
{
    void SetShotDirection(Vector3 direction);
}
