using Simulation.Hardware.Movement.Rotors;
using Svelto.ECS;

/// <summary>
/// Node of a rotor part that the rotor engine spins, tilts and gives its dust: the vehicle it
/// belongs to, whether it is disabled or off screen, its look, pivots, data and ground ray.
/// </summary>
internal sealed class TankOpositeQadRotorNode : NodeWithID
{
	public IRotorVehicleComponent rotorGraphicsComponent;

	public AmmoData rotorOperationComponent;

	public AerofoilComponent rotorDisableGraphicsComponent;

	public IRotorView rotorClampGraphicsComponent;

	public IRotorSpinningPivotComponent rotorSpinningPivotComponent;

	public RigidbodyComponent rotorDataComponent;

	public IRotorTiltPivotComponent rotorTiltPivotComponent;

	public IRotorRayComponent rotorRayComponent;
}
