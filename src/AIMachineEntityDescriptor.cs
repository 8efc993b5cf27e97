using Svelto.ECS;

/// <summary>
/// Lists the node types built for an AI bot's machine entity: the nodes of a machine that is not
/// driven from this client's input, as another player's, that the bot's implementors fill (its
/// input among them, which the weapons' accuracy of a machine not local reads), and the AI agent's
/// node.
/// </summary>
internal sealed class AIMachineEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] nodesToBuild = { new NodeBuilder<EntityRemovalNode>(),
                                                    new NodeBuilder<PlayerNode10>(),
                                                    new NodeBuilder<PlayerNode5>(),
                                                    new NodeBuilder<EntityNode3>(),
                                                    new NodeBuilder<EntityNodeWithParts>(),
                                                    new NodeBuilder<StunnableNode>(),
                                                    new NodeBuilder<AvatarNode>(),
                                                    new NodeBuilder<MachineNode7>(),
                                                    new NodeBuilder<PlayerNode9>(),
                                                    new NodeBuilder<StatusNode2>(),
                                                    new NodeBuilder<TextureNode>(),
                                                    new NodeBuilder<Simulation.SinglePlayer.AIAgentDataComponentsNode>()
                                                  };

    public AIMachineEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
    { }
}
