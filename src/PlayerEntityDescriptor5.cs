/*
 * Describes a player entity type for Svelto.ECS. A static array of 21 node builders is built once
 * in the static constructor, shared by every instance, and handed to the base descriptor together
 * with each instance's implementors.
 */
using Svelto.ECS;

internal sealed class PlayerEntityDescriptor5 : EntityDescriptor
{
	private static readonly INodeBuilder[] nodeBuilders;

	static PlayerEntityDescriptor5()
	{
		// Each index holds a different node type. Instances differ only in the implementors passed
		// in.
		INodeBuilder[] array = new INodeBuilder[21];
		array[0] = new NodeBuilder<EntityRemovalNode>();
		array[1] = new NodeBuilder<TurretNode>();
		array[2] = new NodeBuilder<SceneNode>();
		array[3] = new NodeBuilder<EntityNodeSet>();
		array[4] = new NodeBuilder<ViewNode>();
		array[5] = new NodeBuilder<ModuleLink>();
		array[6] = new NodeBuilder<VisualNode>();
		array[7] = new NodeBuilder<MachineNode3>();
		array[8] = new NodeBuilder<ComponentNode7>();
		array[9] = new NodeBuilder<EntityNode7>();
		array[10] = new NodeBuilder<TargetNode>();
		array[11] = new NodeBuilder<ItemEffectsNode>();
		array[12] = new NodeBuilder<VehicleNode2>();
		array[13] = new NodeBuilder<CompositeNode>();
		array[14] = new NodeBuilder<SquadMemberNode>();
		array[15] = new NodeBuilder<PlayerComponents>();
		array[16] = new NodeBuilder<PlayerNode7>();
		array[17] = new NodeBuilder<ShipNode>();
		array[18] = new NodeBuilder<ItemNode21>();
		array[19] = new NodeBuilder<PitEntityNode>();
		array[20] = new NodeBuilder<PlayerNode16>();
		nodeBuilders = array;
	}

	public PlayerEntityDescriptor5(object[] implementors)
		: base(nodeBuilders, implementors)
	{
	}
}
