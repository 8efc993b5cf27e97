using Simulation.Hardware.Movement.Hovers;
using Svelto.ECS;

/// <summary>
/// Node of one hover blade for the hover physics: where it pushes from, its height data and the
/// mass it can carry.
/// </summary>
internal struct HoverNode2 : IGroupedStructNodeWithID, IStructNodeWithID, INode
{
	public IHoverInfoComponent hoverInfoComponent;

	public EngineComponent maxCarryComponent;

	public int ID { get; set; }

	public int groupID { get; set; }
}
