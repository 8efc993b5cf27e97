/*
 * Holds one settable ItemCategory behind the IAIEquippedWeaponComponent interface.
 */
using Simulation.SinglePlayer.Shooting;

internal sealed class EquippedWeaponComponent : IAIEquippedWeaponComponent
{
    public ItemCategory itemCategory { get; set; }
}
