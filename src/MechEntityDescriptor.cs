/*
 * Describes a machine entity as four node types, EntityRemovalNode, MechNode, EngineNode and
 * WeaponNode3, passing one shared static builder array and the given implementors to the base
 * EntityDescriptor.
 */
using Mothership.GUI;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

sealed class MechEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
    {
    new NodeBuilder<EntityRemovalNode>(),
    new NodeBuilder<MechNode>(),
    new NodeBuilder<EngineNode>(),
    new NodeBuilder<WeaponNode3>()
    };

    public MechEntityDescriptor(object[] implementors) : base(_nodesToBuild, implementors)
    {

    }
}
