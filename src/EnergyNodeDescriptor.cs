/*
 * Declares which node types the entity framework builds for an entity created with this
 * descriptor. The static builder array is shared by every instance, and the constructor forwards
 * it to the base class together with the supplied objects.
 */
using System;
using Svelto.ECS;

internal sealed class EnergyNodeDescriptor : EntityDescriptor
{
    /// <summary>
    /// Built once per type and reused, so changing this list changes every entity made from this
    /// descriptor.
    /// </summary>
    static readonly INodeBuilder[] nodesToBuild = { new NodeBuilder<EntityRemovalNode>(),
                                                    new NodeBuilder<PlayerNode10>(),
                                                    new NodeBuilder<PlayerNode5>(),
                                                    new NodeBuilder<EntityNodeWithParts>(),
                                                    new NodeBuilder<StunnableNode>(),
                                                    new NodeBuilder<AvatarNode>(),
                                                    new NodeBuilder<ProfileNode>(),
                                                    new NodeBuilder<MachineNode7>(),
                                                    new NodeBuilder<PlayerNode9>(),
                                                    new NodeBuilder<StatusNode2>(),
                                                    new NodeBuilder<TextureNode>()
                                                  };

    public EnergyNodeDescriptor(Object[] objs) : base(nodesToBuild, objs)
    { }
}
