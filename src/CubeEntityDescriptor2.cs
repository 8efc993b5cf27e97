/*
 * Describes an entity built from five node types. Each instance passes one shared builder array,
 * together with its own implementor objects, to the base descriptor.
 */
using Svelto.ECS;

internal sealed class CubeEntityDescriptor2 : EntityDescriptor
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance.
    /// </summary>
    static readonly INodeBuilder[] _nodesToBuild;

    static CubeEntityDescriptor2()
    {
        _nodesToBuild = new INodeBuilder[]
        {
            new NodeBuilder<VehicleComponentsNode>(),
            new NodeBuilder<AerofoilNode>(),
            new NodeBuilder<PlayerNode8>(),
            new NodeBuilder<PlayerNode6>(),
            new NodeBuilder<PlayerNode15>()
        };
    }

    public CubeEntityDescriptor2(object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
