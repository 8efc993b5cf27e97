/*
 * Describes an entity built from twenty-one node types, running from the removal node through
 * turret, view, vehicle and target nodes. All instances share the static builder array. The params
 * constructor lets callers pass component objects one by one or as a single array.
 */
using Svelto.ECS;

sealed class FullEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<TurretNode>(),
        new NodeBuilder<EntityNodeSet>(),
        new NodeBuilder<ViewNode>(),
        new NodeBuilder<ClanViewContext>(),
        new NodeBuilder<VisualNode>(),
        new NodeBuilder<ComponentNode7>(),
        new NodeBuilder<BuildNode>(),
        new NodeBuilder<ItemEffectsNode>(),
        new NodeBuilder<EntityNode7>(),
        new NodeBuilder<VehicleNode2>(),
        new NodeBuilder<CompositeNode>(),
        new NodeBuilder<PlayerComponents>(),
        new NodeBuilder<SquadMemberNode>(),
        new NodeBuilder<PlayerNode7>(),
        new NodeBuilder<ShipNode>(),
        new NodeBuilder<ItemNode21>(),
        new NodeBuilder<PitEntityNode>(),
        new NodeBuilder<TargetNode>(),
        new NodeBuilder<PlayerNode16>(),
        new NodeBuilder<ActivatorNode>()
    };

    public FullEntityDescriptor(params object[] components) : base(_nodesToBuild, components)
    {
    }
}
