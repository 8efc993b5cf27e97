/*
 * Describes an entity built from one TargetNode2 node, using a static builder array shared by
 * every instance.
 */
using Svelto.ECS;

internal sealed class SingleNodeEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild;

	static SingleNodeEntityDescriptor()
	{
		nodesToBuild = new INodeBuilder[] { new NodeBuilder<TargetNode2>() };
	}

	public SingleNodeEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
