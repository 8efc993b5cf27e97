/*
 * Holds one weapon's targeting state: slot, target ID, whether a target exists, the target type,
 * weapon session data and grid cell, all set by the constructor.
 */
using Simulation.Hardware.Weapons;

internal sealed class WeaponTargetData
{
    public int slot;
    public int targetId;
    public WeaponSessionData weaponData;
    public TargetType targetType;
    public bool hasTarget;
    public GridCell gridCell;

    public WeaponTargetData(int a, int b, bool c, TargetType g, WeaponSessionData r, GridCell t)
    {
        this.slot = a;
        this.targetId = b;
        this.hasTarget = c;
        this.targetType = g;
        this.weaponData = r;
        this.gridCell = t;
    }
}
