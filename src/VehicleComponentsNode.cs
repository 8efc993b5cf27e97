/*
 * Node with an ID that gathers five component references for one entity.
 */
using Simulation.Hardware.Movement.Aerofoil;
using Svelto.ECS;

internal sealed class VehicleComponentsNode : NodeWithID
{
	public MovementData2 vehicleBody;

	public PositionComponent engine;

	public AerofoilComponent chassis;

	public IAerofoilGFXComponent aerofoilGfx;

	public AmmoData weapons;
}
