/*
 * Describes a respawn entity as a single InventoryNode built from the implementors that are passed
 * in.
 */
using Simulation;
using Svelto.ECS;

internal sealed class RespawnEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] NodeBuilders = new INodeBuilder[]
	{
		new NodeBuilder<InventoryNode>()
	};

	public RespawnEntityDescriptor(object[] implementors) : base(RespawnEntityDescriptor.NodeBuilders, implementors)
	{
	}
}
