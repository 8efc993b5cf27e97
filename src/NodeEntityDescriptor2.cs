/*
 * Entity descriptor whose static builder array gives each entity exactly one ItemNode built from
 * the supplied implementors.
 */
using Svelto.ECS;

internal sealed class NodeEntityDescriptor2 : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild;

	static NodeEntityDescriptor2()
	{
		NodeEntityDescriptor2.nodesToBuild = new INodeBuilder[]
		{
			new NodeBuilder<ItemNode>()
		};
	}

	public NodeEntityDescriptor2(object[] implementors) : base(NodeEntityDescriptor2.nodesToBuild, implementors)
	{
	}
}
