/*
 * Describes an entity that builds a single AIBotNode2 node, passing any extra implementors through
 * to the base descriptor.
 */
using Svelto.ECS;

internal sealed class NodeEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild;

	static NodeEntityDescriptor()
	{
		INodeBuilder[] array = new INodeBuilder[1];
		array[0] = new NodeBuilder<AIBotNode2>();
		nodesToBuild = array;
	}

	public NodeEntityDescriptor(params object[] extraImplementors)
		: base(nodesToBuild, extraImplementors)
	{
	}
}
