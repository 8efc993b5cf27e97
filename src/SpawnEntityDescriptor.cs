/*
 * Describes a spawn entity as a single PlayerNode13 built from the implementors that are passed
 * in.
 */
using Simulation;
using Svelto.ECS;

internal sealed class SpawnEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] NodeBuilders = new INodeBuilder[]
	{
		new NodeBuilder<PlayerNode13>()
	};

	public SpawnEntityDescriptor(object[] implementors) : base(SpawnEntityDescriptor.NodeBuilders, implementors)
	{
	}
}
