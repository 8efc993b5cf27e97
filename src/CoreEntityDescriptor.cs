/*
 * Lists the nine node types an entity built from this descriptor gets. The array is built once in
 * the static constructor and shared by every instance, and each instance passes it to
 * EntityDescriptor with the caller's extra targets.
 */
using Svelto.ECS;

internal sealed class CoreEntityDescriptor : EntityDescriptor
{
	static readonly INodeBuilder[] _nodeBuilders;

	static CoreEntityDescriptor()
	{
		_nodeBuilders = new INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<VehicleNode8>(),
			new NodeBuilder<ItemNode2>(),
			new NodeBuilder<PlayerNode12>(),
			new NodeBuilder<PlayerEntityNode2>(),
			new NodeBuilder<TriggerNode>(),
			new NodeBuilder<PlayerNode8>(),
			new NodeBuilder<PlayerNode6>(),
			new NodeBuilder<PlayerNode15>(),
		};
	}

	public CoreEntityDescriptor(object[] _extraTargets) : base(_nodeBuilders, _extraTargets) { }
}
