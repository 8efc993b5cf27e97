/*
 * Groups the hover, ammo, aerofoil and engine components an ECS engine reads for one entity, along
 * with its ID and group ID.
 */
using Simulation.Hardware.Movement.Hovers;
using Svelto.ECS;

internal struct HoverNode : IGroupedStructNodeWithID, IStructNodeWithID, INode
{
	public IHoverInfoComponent hoverInfoComponent;

	public AmmoData ammoData;

	public AerofoilComponent aerofoilComponent;

	public EngineComponent2 engineComponent;

	public int ID { get; set; }

	public int groupID { get; set; }
}
