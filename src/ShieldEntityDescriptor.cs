/*
 * Defines the eight node types built for each shield entity and passes them, along with the
 * caller's objects, to the base EntityDescriptor. The array is static and shared by every
 * instance.
 */
using Svelto.ECS;

internal sealed class ShieldEntityDescriptor : EntityDescriptor
{
    private static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[] { new NodeBuilder<EntityRemovalNode>(), new NodeBuilder<PlayerNode8>(), new NodeBuilder<PlayerNode6>(), new NodeBuilder<TriggerNode>(), new NodeBuilder<VehicleNode8>(), new NodeBuilder<CharacterNode>(), new NodeBuilder<WeaponNode4>(), new NodeBuilder<ItemNode2>() };

    public ShieldEntityDescriptor(object[] _) : base(nodesToBuild, _)
    {
    }
}
