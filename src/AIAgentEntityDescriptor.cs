/*
 * Declares an entity descriptor whose entities get an EntityRemovalNode and a PlayerNode7, built
 * from one static builder array that every instance shares.
 */
using Svelto.ECS;

internal sealed class AIAgentEntityDescriptor : EntityDescriptor {
    private static readonly INodeBuilder[] nodeBuilders;

    static AIAgentEntityDescriptor() {
        nodeBuilders = new INodeBuilder[]{new NodeBuilder<EntityRemovalNode>(),
            new NodeBuilder<PlayerNode7>()};
    }

    public AIAgentEntityDescriptor(object[] implementors) : base(nodeBuilders, implementors) { }
}
