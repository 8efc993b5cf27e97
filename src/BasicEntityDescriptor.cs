/*
 * Describes an entity built from eight node types. Each instance passes the same static builder
 * array, plus its own component objects, to the EntityDescriptor base.
 */
using Svelto.ECS;

sealed class BasicEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<MachineNode>(),
        new NodeBuilder<MachineStatusNode>(),
        new NodeBuilder<CombatNode>(),
        new NodeBuilder<ItemNode2>(),
        new NodeBuilder<PlayerNode8>(),
        new NodeBuilder<PlayerNode6>(),
        new NodeBuilder<PlayerNode15>()
    };

    public BasicEntityDescriptor(object[] components) : base(_nodesToBuild, components)
    {
    }
}
