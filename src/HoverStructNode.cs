using Simulation.Hardware.Movement.Hovers;
using Svelto.ECS;

/// <summary>
/// Node of one hover blade for its effects: the blade's graphics and whether it is in range of
/// the camera.
/// </summary>
internal struct HoverStructNode : IGroupedStructNodeWithID, IStructNodeWithID, INode
{
	public IHoverGFXComponent gfx;

	public AerofoilComponent range;

	public int ID { get; set; }

	public int groupID { get; set; }
}
