/*
 * Entity descriptor that builds the four listed node types from the given implementors; the
 * builder array is static and shared by every instance.
 */
using Svelto.ECS;

internal sealed class WeaponTrailDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<WeaponNode5>(),
        new NodeBuilder<SlotNode>(),
        new NodeBuilder<TrailNode>()
    };

    public WeaponTrailDescriptor(object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
