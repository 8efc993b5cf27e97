/*
 * Describes the default entity by the 21 node builders handed to the Svelto EntityDescriptor base,
 * together with the implementor objects each instance receives. The builder array is static and is
 * filled once by the static constructor before any instance exists. Every descriptor shares it, so
 * each yields the same node types and only the implementors differ.
 */
using Svelto.ECS;

internal sealed class DefaultEntityDescriptor : EntityDescriptor
{
	public DefaultEntityDescriptor(object[] implementors) : base(nodeBuilders, implementors)
	{
	}

	private static readonly INodeBuilder[] nodeBuilders;

	static DefaultEntityDescriptor()
	{
		INodeBuilder[] array = new INodeBuilder[21];
		array[0] = new NodeBuilder<EntityRemovalNode>();
		array[1] = new NodeBuilder<StatusNode>();
		array[2] = new NodeBuilder<TurretNode>();
		array[3] = new NodeBuilder<PlayerNode11>();
		array[4] = new NodeBuilder<ComponentNode7>();
		array[5] = new NodeBuilder<EntityNodeSet>();
		array[6] = new NodeBuilder<TargetNode>();
		array[7] = new NodeBuilder<ItemEffectsNode>();
		array[8] = new NodeBuilder<VisualNode>();
		array[9] = new NodeBuilder<ViewNode>();
		array[10] = new NodeBuilder<EntityNode7>();
		array[11] = new NodeBuilder<PlayerNode3>();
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
}
