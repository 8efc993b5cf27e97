/*
 * Describes an entity built from removal, match and weapon nodes, using one static builder array
 * shared by every instance.
 */
using Svelto.ECS;

internal sealed class NodeSetDescriptor : EntityDescriptor
{
	public NodeSetDescriptor(object[] implementors) : base(NodeSetDescriptor.nodesToBuild, implementors)
	{
	}

	private static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<MatchNode>(),
		new NodeBuilder<WeaponNode3>()
	};
}
