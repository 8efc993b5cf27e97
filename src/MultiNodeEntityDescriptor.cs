/*
 * Describes an entity built from twelve node types by passing one shared builder array and the
 * caller's implementors to the EntityDescriptor base.
 */
using Svelto.ECS;

internal sealed class MultiNodeEntityDescriptor : EntityDescriptor
{
	public MultiNodeEntityDescriptor(params object[] implementors) : base(MultiNodeEntityDescriptor.nodeBuilders, implementors)
	{
	}

	/// <summary>
	/// Static, so every instance shares these builders.
	/// </summary>
	private static readonly INodeBuilder[] nodeBuilders = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<ConnectionNode>(),
		new NodeBuilder<VehicleNode7>(),
		new NodeBuilder<EntityNode5>(),
		new NodeBuilder<ComponentNode5>(),
		new NodeBuilder<PlayerNode7>(),
		new NodeBuilder<InventoryNode2>(),
		new NodeBuilder<SpawnNode2>(),
		new NodeBuilder<EntityNode10>(),
		new NodeBuilder<nr>(),
		new NodeBuilder<MachineNode4>(),
		new NodeBuilder<WeaponNode>()
	};
}
