/*
 * Supplies an aerofoil's audio level and the names of three audio parameters: level, power and
 * lift.
 */
namespace Simulation.Hardware.Movement.Aerofoil
{
    public interface IAerofoilAFXComponent
    {
        float audioLevel { get; }
        string audioParamLevel { get; }
        string audioParamPower { get; }
        string audioParamLift { get; }
    }
}
