/*
 * An entity descriptor that builds removal, screen data, HUD and actor nodes from the implementors
 * passed as params, using one shared static builder list.
 */
using Svelto.ECS;

internal sealed class ParamsDescriptor : EntityDescriptor
{
	public ParamsDescriptor(params object[] implementors) : base(ParamsDescriptor.s_nodesToBuild, implementors)
	{
	}

	private static readonly INodeBuilder[] s_nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<ScreenDataNode>(),
		new NodeBuilder<HudNode>(),
		new NodeBuilder<ActorNode>()
	};
}
