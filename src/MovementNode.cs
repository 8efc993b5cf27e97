/*
 * Groups the aerofoil, stun, chassis, thruster and sensor components of one entity for engines
 * that read them together.
 */
using Simulation;
using Simulation.Hardware.Movement.Aerofoil;
using Svelto.ECS;

using Svelto.IoC;

internal sealed class MovementNode : NodeWithID
{
    public IAerofoilComponent Aerofoil;
    public IMachineStunComponent Stun;
    public AmmoData Chassis;
    public ControllerComponent Thruster;
    public EngineComponent Sensor;
}
