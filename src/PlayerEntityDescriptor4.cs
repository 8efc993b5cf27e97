/// <summary>
/// Describes a player entity as a fixed list of ten node builders. The list is built once in the
/// static constructor and shared by every instance, and the implementors passed to the constructor
/// go to the base descriptor together with it.
/// </summary>
internal sealed class PlayerEntityDescriptor4 : Svelto.ECS.EntityDescriptor {
    private static readonly Svelto.ECS.INodeBuilder[] NodesToBuild;
    static PlayerEntityDescriptor4() {
        NodesToBuild = new Svelto.ECS.INodeBuilder[]{new Svelto.ECS.NodeBuilder<EntityRemovalNode>(), new Svelto.ECS.NodeBuilder<EntityNode4>(), new Svelto.ECS.NodeBuilder<EntityNode2>(), new Svelto.ECS.NodeBuilder<ItemNode2>(), new Svelto.ECS.NodeBuilder<PlayerNode14>(), new Svelto.ECS.NodeBuilder<TrackSimulationNode>(), new Svelto.ECS.NodeBuilder<TriggerNode>(), new Svelto.ECS.NodeBuilder<PlayerNode8>(), new Svelto.ECS.NodeBuilder<PlayerNode6>(), new Svelto.ECS.NodeBuilder<PlayerNode15>()};
    }
    public PlayerEntityDescriptor4(object[] implementors) : base(NodesToBuild, implementors) {
    }
}
