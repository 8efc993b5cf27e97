/*
 * Entity descriptor whose seven node builders are created once in the static constructor and
 * shared by every instance. The constructor passes them, together with the caller's object array,
 * to EntityDescriptor.
 */
using Svelto.ECS;

internal sealed class RobotEntityDescriptor : EntityDescriptor
{
	static RobotEntityDescriptor()
	{
		nodesToBuild = new INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<GameNodeComponents>(),
			new NodeBuilder<PlayerDataNode>(),
			new NodeBuilder<CameraNode2>(),
			new NodeBuilder<ItemNode2>(),
			new NodeBuilder<PlayerNode8>(),
			new NodeBuilder<PlayerNode6>()
		};
	}

	public RobotEntityDescriptor(object[] a) : base(RobotEntityDescriptor.nodesToBuild, a) {}

	private static readonly INodeBuilder[] nodesToBuild;
}
