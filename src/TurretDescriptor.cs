/*
 * Describes a turret entity as three node builders and pairs them with per-entity implementors.
 */
using Svelto.ECS;

internal sealed class TurretDescriptor : EntityDescriptor
{
    static TurretDescriptor()
    {
        // Built once in the static constructor. Every instance passes the same array to the base
        // class.
        INodeBuilder[] itemNodeBuilders = new INodeBuilder[]
        {
            new NodeBuilder<EntityRemovalNode>(),
            new NodeBuilder<MatchNode>(),
            new NodeBuilder<WeaponNode3>()
        };
        TurretDescriptor.nodeBuilders = itemNodeBuilders;
    }

    public TurretDescriptor(object[] implementors) : base(TurretDescriptor.nodeBuilders, implementors)
    {
    }

    private static readonly INodeBuilder[] nodeBuilders;
}
