/*
 * Names the audio event for a weapon's spin loop and its power parameter.
 */
namespace Simulation.Hardware.Weapons
{
    public interface IWeaponSpinAudioComponent
    {
        string spinLoopAudioEvent { get; }
        string spinLoopPowerParameter { get; }
    }
}
