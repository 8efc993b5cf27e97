/*
 * Gives a component a settable item category for its equipped weapon.
 */
namespace Simulation.SinglePlayer.Shooting
{
    public interface IAIEquippedWeaponComponent
    {
        ItemCategory itemCategory { get; set; }
    }
}
