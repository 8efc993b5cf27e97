/*
 * Declares an entity kind by its fixed list of node builders, which the constructor hands to the
 * Svelto base descriptor together with the caller's implementors.
 */
using UnityEngine;

sealed class NodeEntityDescriptor5 : Svelto.ECS.EntityDescriptor
{
    /// <summary>
    /// The array is static, so all descriptor instances share the same builders.
    /// </summary>
    private static readonly Svelto.ECS.INodeBuilder[] NodeBuilders = new Svelto.ECS.INodeBuilder[] {
            new Svelto.ECS.NodeBuilder<EntityRemovalNode>(),
            new Svelto.ECS.NodeBuilder<ConnectionNode>(),
            new Svelto.ECS.NodeBuilder<VehicleNode7>(),
            new Svelto.ECS.NodeBuilder<PlayerEntityNode3>(),
            new Svelto.ECS.NodeBuilder<EntityNode5>(),
            new Svelto.ECS.NodeBuilder<ComponentNode5>(),
            new Svelto.ECS.NodeBuilder<PlayerNode7>(),
            new Svelto.ECS.NodeBuilder<MachineNode4>(),
            new Svelto.ECS.NodeBuilder<WeaponNode>()
    };
    public NodeEntityDescriptor5(object[] implementors) : base(NodeBuilders, implementors)
    {
    }
}
