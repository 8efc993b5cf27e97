/*
 * Entity descriptor whose entities get an EntityRemovalNode and an EngineNode2; all instances
 * share one builder array, built once in the static constructor.
 */
using Svelto.ECS;

internal sealed class PlayerEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] _nodeBuilders;

	static PlayerEntityDescriptor()
	{
		PlayerEntityDescriptor._nodeBuilders = new Svelto.ECS.INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<EngineNode2>()
		};
	}

	public PlayerEntityDescriptor(object[] implementors)
		: base(PlayerEntityDescriptor._nodeBuilders, implementors)
	{
	}
}
