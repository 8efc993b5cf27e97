/*
 * An entity descriptor that builds removal, mech, engine and weapon nodes from the given
 * implementors, using one static builder list shared by every instance.
 */
using Svelto.ECS;

internal sealed class MovementDescriptor : EntityDescriptor
{
	public MovementDescriptor(object[] implementors) : base(MovementDescriptor.s_nodesToBuild, implementors)
	{
	}

	private static readonly INodeBuilder[] s_nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<MechNode>(),
		new NodeBuilder<EngineNode>(),
		new NodeBuilder<WeaponNode2>()
	};
}
