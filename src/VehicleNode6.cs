/*
 * Node grouping position, movement, stun, aerofoil graphics and ammo components of one entity
 * under a NodeWithID.
 */
using Svelto.ECS;
using Simulation.Hardware.Movement;

internal sealed class VehicleNode6 : NodeWithID
{
    public PositionComponent positionComponent;

    public MovementData2 movementComponent;

    public Simulation.IMachineStunComponent stunComponent;

    public Simulation.Hardware.Movement.Aerofoil.IAerofoilGFXComponent aerofoilGfxComponent;

    public AmmoData ammoComponent;
}
