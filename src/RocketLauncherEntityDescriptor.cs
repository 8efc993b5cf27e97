/*
 * Supplies the entity framework with a fixed list of twenty-two node builders, including the
 * ModuleNode that HitEffectsEngine accepts. The list is a static array filled once in the static
 * constructor and shared by every instance. The constructor passes it to EntityDescriptor together
 * with the caller's implementors.
 */
using Svelto.ECS;

/// <summary>
/// Lists every node type built for a rocket launcher's entity from the given implementors.
/// </summary>
internal sealed class RocketLauncherEntityDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] NodesToBuild;

    static RocketLauncherEntityDescriptor()
    {
        NodesToBuild = new INodeBuilder[]
        {
            new NodeBuilder<EntityRemovalNode>(),
            new NodeBuilder<TurretNode>(),
            new NodeBuilder<VehicleNode5>(),
            new NodeBuilder<EntityNodeSet>(),
            new NodeBuilder<ShipNodes>(),
            new NodeBuilder<ViewNode>(),
            new NodeBuilder<SpawnInfo>(),
            new NodeBuilder<VisualNode>(),
            new NodeBuilder<ComponentNode7>(),
            new NodeBuilder<ModuleNode>(),
            new NodeBuilder<ItemEffectsNode>(),
            new NodeBuilder<EntityNode7>(),
            new NodeBuilder<VehicleNode2>(),
            new NodeBuilder<CompositeNode>(),
            new NodeBuilder<SquadMemberNode>(),
            new NodeBuilder<PlayerComponents>(),
            new NodeBuilder<PlayerNode7>(),
            new NodeBuilder<ShipNode>(),
            new NodeBuilder<ItemNode21>(),
            new NodeBuilder<PitEntityNode>(),
            new NodeBuilder<TargetNode>(),
            new NodeBuilder<PlayerNode16>()
        };
    }

    /// <summary>
    /// The implementors parameter is a plain array, not params, so callers build the array
    /// themselves.
    /// </summary>
    public RocketLauncherEntityDescriptor(object[] implementors) : base(NodesToBuild, implementors)
    {
    }
}
