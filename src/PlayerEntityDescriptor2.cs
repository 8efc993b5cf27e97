/*
 * Lists the thirteen node types an entity built from this descriptor gets. The array is created
 * once in the static constructor and shared by every instance, and each constructor passes it to
 * EntityDescriptor with the caller's extra targets.
 */
using Svelto.ECS;

internal sealed class PlayerEntityDescriptor2 : EntityDescriptor
{
	static readonly INodeBuilder[] _nodeBuilders;

	static PlayerEntityDescriptor2()
	{
		_nodeBuilders = new INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<ConnectionNode>(),
			new NodeBuilder<VehicleNode7>(),
			new NodeBuilder<EntityNode5>(),
			new NodeBuilder<ComponentNode5>(),
			new NodeBuilder<PlayerNode7>(),
			new NodeBuilder<InventoryNode2>(),
			new NodeBuilder<SpawnNode2>(),
			new NodeBuilder<MachineNode4>(),
			new NodeBuilder<TankNode>(),
			new NodeBuilder<HardwareDataNode>(),
			new NodeBuilder<TeamNode>(),
			new NodeBuilder<WeaponNode>(),
		};
	}

	public PlayerEntityDescriptor2(object[] extraTargets) : base(_nodeBuilders, extraTargets) { }
}
