/*
 * Describes an entity built from four node types, sharing one static builder array across
 * instances and passing the given implementors to the base descriptor.
 */
using Svelto.ECS;

sealed class RobotEntityDescriptor2 : EntityDescriptor
{
    static readonly INodeBuilder[] _nodesToBuild =
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<EquipmentNode2>(),
        new NodeBuilder<EngineNode>(),
        new NodeBuilder<EntityNode>()
    };

    public RobotEntityDescriptor2(object[] implementors) : base(_nodesToBuild, implementors)
    {
    }
}
