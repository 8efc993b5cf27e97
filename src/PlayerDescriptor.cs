/*
 * An entity descriptor that builds sixteen node kinds for a single player entity from the given
 * implementors. These include the removal, client, capture point, target, visual, view, team base,
 * vehicle, ship and robot nodes, and the builder list is static and shared by every instance.
 */
using Svelto.ECS;

internal sealed class PlayerDescriptor : EntityDescriptor
{
	public PlayerDescriptor(object[] implementors) : base(PlayerDescriptor.s_nodesToBuild, implementors)
	{
	}

	private static readonly INodeBuilder[] s_nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<ClientEntityNode>(),
		new NodeBuilder<CapturePointNode>(),
		new NodeBuilder<PlayerNode4>(),
		new NodeBuilder<TargetNode>(),
		new NodeBuilder<ItemEffectsNode>(),
		new NodeBuilder<VisualNode>(),
		new NodeBuilder<ViewNode>(),
		new NodeBuilder<ComponentNode7>(),
		new NodeBuilder<TeamBaseNode>(),
		new NodeBuilder<VehicleNode2>(),
		new NodeBuilder<PlayerComponents>(),
		new NodeBuilder<PlayerNode7>(),
		new NodeBuilder<ShipNode>(),
		new NodeBuilder<RobotNode>(),
		new NodeBuilder<PlayerNode16>()
	};
}
