/*
 * Describes one entity for Svelto.ECS by listing the node types built for it; all instances share
 * one static builder list, so each construction supplies only its own extra implementors.
 */
using Svelto.ECS;
using UnityEngine;

internal sealed class EntityNodesDescriptor : Svelto.ECS.EntityDescriptor
{
	static EntityNodesDescriptor()
	{
		// Built once in the static constructor, so every descriptor instance reuses these
		// twenty-two builders instead of allocating its own array.
		EntityNodesDescriptor.nodesToBuild = new INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<TurretNode>(),
			new NodeBuilder<VehicleNode5>(),
			new NodeBuilder<SpawnInfo>(),
			new NodeBuilder<ShipNodes>(),
			new NodeBuilder<ComponentNode7>(),
			new NodeBuilder<EntityNodeSet>(),
			new NodeBuilder<EntityNode7>(),
			new NodeBuilder<TargetNode>(),
			new NodeBuilder<ItemEffectsNode>(),
			new NodeBuilder<VisualNode>(),
			new NodeBuilder<ViewNode>(),
			new NodeBuilder<ComponentNode2>(),
			new NodeBuilder<VehicleNode2>(),
			new NodeBuilder<CompositeNode>(),
			new NodeBuilder<EntityNode9>(),
			new NodeBuilder<SquadMemberNode>(),
			new NodeBuilder<PlayerComponents>(),
			new NodeBuilder<PlayerNode7>(),
			new NodeBuilder<ShipNode>(),
			new NodeBuilder<ItemNode21>(),
			new NodeBuilder<PitEntityNode>()
		};
	}

	/// <summary>
	/// Hands the shared builder list and this entity's implementors to the base descriptor.
	/// </summary>
	public EntityNodesDescriptor(object[] extraImplementors) : base(EntityNodesDescriptor.nodesToBuild, extraImplementors)
	{
	}

	private static readonly INodeBuilder[] nodesToBuild;
}
