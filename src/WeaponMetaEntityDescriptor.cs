using Svelto.ECS;

/// <summary>
/// The meta entity of the weapons of one kind on one machine, keyed by machine and item: the
/// chaingun node that the spin engines query by that key, and the spin-stats node through which the
/// stats engine fills in the shared timings.
/// </summary>
internal sealed class WeaponMetaEntityDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
        new NodeBuilder<ChaingunNode>(),
        new NodeBuilder<WeaponSpinNode3>()
    };

    public WeaponMetaEntityDescriptor(object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
