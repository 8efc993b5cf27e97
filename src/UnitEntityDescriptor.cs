/*
 * Entity descriptor that builds weapon-target, ComponentNode4, equipment and actor nodes. Every
 * instance passes the same static builder array, plus its own implementors, to the base.
 */
using Svelto.ECS;

internal sealed class UnitEntityDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
        new NodeBuilder<WeaponTargetNode>(),
        new NodeBuilder<ComponentNode4>(),
        new NodeBuilder<EquipmentNode>(),
        new NodeBuilder<ActorNode>()
    };

    public UnitEntityDescriptor(params object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
