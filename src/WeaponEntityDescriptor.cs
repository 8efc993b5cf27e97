/*
 * Describes a weapon entity as one MountNode filled from the given implementors; all instances
 * share one static builder array.
 */
using Svelto.ECS;

internal sealed class WeaponEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] _nodesToBuild;

    static WeaponEntityDescriptor()
    {
        _nodesToBuild = new INodeBuilder[] { new NodeBuilder<MountNode>() };
    }

    public WeaponEntityDescriptor(object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
