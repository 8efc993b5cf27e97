/*
 * Bundles the components one entity exposes to aerofoil logic: effects, movement data, position,
 * the aerofoil component and ammo data.
 */
using Simulation.Hardware.Movement.Aerofoil;
using Svelto.ECS;

internal sealed class AerofoilNode2 : NodeWithID
{
	public IAerofoilAFXComponent aerofoilAfxComponent;

	public MovementData2 movementData;

	public PositionComponent positionComponent;

	public AerofoilComponent aerofoilComponent;

	public AmmoData ammoData;
}
