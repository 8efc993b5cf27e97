/*
 * Describes one kind of game entity by a fixed list of fourteen node types and passes the supplied
 * implementors to the base descriptor to fill those nodes.
 */
using Svelto.ECS;

internal sealed class GameEntityDescriptor4 : EntityDescriptor
{
    public GameEntityDescriptor4(object[] implementors)
        : base(_nodeBuilders, implementors)
    {
    }

    /// <summary>
    /// Static and shared by every descriptor instance. Static initialisation finishes before any
    /// constructor runs, so the base call always receives the full array.
    /// </summary>
    static readonly INodeBuilder[] _nodeBuilders = new INodeBuilder[]
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<ConnectionNode>(),
        new NodeBuilder<VehicleNode7>(),
        new NodeBuilder<CubeNode>(),
        new NodeBuilder<EntityNode5>(),
        new NodeBuilder<ComponentNode5>(),
        new NodeBuilder<PlayerNode7>(),
        new NodeBuilder<InventoryNode2>(),
        new NodeBuilder<SpawnNode2>(),
        new NodeBuilder<SocketNode>(),
        new NodeBuilder<EntityNode6>(),
        new NodeBuilder<PlayerProfileNode>(),
        new NodeBuilder<MachineNode4>(),
        new NodeBuilder<WeaponNode>()
    };
}
