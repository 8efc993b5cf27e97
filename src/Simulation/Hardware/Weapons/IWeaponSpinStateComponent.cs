namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// The spin of a spinning weapon's barrels, shared by the weapons of one group.
    /// </summary>
    internal interface IWeaponSpinStateComponent
    {
        SpinState GetSpinState();

    }
}
