/*
 * Entity descriptor whose single static array of four node builders (EntityRemovalNode, SlotNode,
 * TrailNode, ShipNode2) is shared by every instance. Each instance passes its own behaviour
 * objects to the base.
 */
using Svelto.ECS;

internal sealed class ProjectileEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild;

	static ProjectileEntityDescriptor()
	{
		ProjectileEntityDescriptor.nodesToBuild = new INodeBuilder[]
		{
			new NodeBuilder<EntityRemovalNode>(),
			new NodeBuilder<SlotNode>(),
			new NodeBuilder<TrailNode>(),
			new NodeBuilder<ShipNode2>()
		};
	}

	public ProjectileEntityDescriptor(object[] behaviourForPlayer) : base(ProjectileEntityDescriptor.nodesToBuild, behaviourForPlayer)
	{
	}
}
