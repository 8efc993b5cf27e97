/*
 * Entity descriptor with one builder for EmptyComponent nodes. The builder array is shared by
 * every instance.
 */
using Svelto.ECS;

internal sealed class NodeEntityDescriptor3 : EntityDescriptor
{
    private static readonly INodeBuilder[] nodeBuilders = new INodeBuilder[] { new NodeBuilder<EmptyComponent>() };

    public NodeEntityDescriptor3(object[] implementors) : base(nodeBuilders, implementors)
    {
    }
}
