/// <summary>
/// Describes an entity with camera, placement and extra-data nodes; the builder array is static and
/// shared by every instance, and the constructor's objects go to the base as implementors.
/// </summary>
internal sealed class ComponentEntityDescriptor : Svelto.ECS.EntityDescriptor {
    private static readonly Svelto.ECS.INodeBuilder[] nodeBuilders = new Svelto.ECS.INodeBuilder[]{new Svelto.ECS.NodeBuilder<CameraNode>(), new Svelto.ECS.NodeBuilder<PlacementNode>(), new Svelto.ECS.NodeBuilder<ExtraDataNode>()};

    public ComponentEntityDescriptor(params object[] a) : base(nodeBuilders, a) {
    }
}
