/*
 * Gathers nine component references for one entity under its node ID, so an engine can read them
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

internal sealed class TurretNode : Svelto.ECS.NodeWithID
{
    public IItemHolder position;

    public HealthComponent turretData;

    public HealthData2 weaponState;

    public IWeaponTiming targetInfo;

    public IProgressTracker health;

    public ShotStats soundSource;

    public ClanSettings effects;

    public IRangeSetting animator;

    public ProjectileSpeedComponent owner;
}
