/*
 * Six target kinds, implicitly numbered from Player at 0 to CapturePoint at 5.
 */
namespace Simulation.Hardware.Weapons
{
    public enum TargetType
    {
        Player,
        Environment,
        TeamBase,
        FusionShield,
        EqualizerCrystal,
        CapturePoint,
    }
}
