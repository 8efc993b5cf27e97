using Svelto.ECS;

/// <summary>
/// A machine's movement input for the rotors: its engine state, whether it is stunned, its
/// movement keys, whether it aims, and its body.
/// </summary>
internal sealed class VehicleMovementInputNode : NodeWithID
{
    public EngineSoundParams movementCoreComponent;
    public Simulation.IMachineStunComponent stunderComponent;
    public IFlagSet playerInputMovementComponent;
    public AmmoContainer playerInputShootingComponent;
    public MovementData2 velocityAccelerationComponent;
}
