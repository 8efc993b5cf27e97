using Svelto.ECS;

/// <summary>
/// Descriptor building removal, player, weapon and spawn nodes from the implementors.
/// </summary>
internal sealed class SpawnDescriptor2 : EntityDescriptor
{
	public SpawnDescriptor2(object[] implementors) : base(SpawnDescriptor2.s_nodesToBuild, implementors)
	{
	}

	private static readonly INodeBuilder[] s_nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<PlayerEntityNode>(),
		new NodeBuilder<WeaponNode3>(),
		new NodeBuilder<SpawnNode>()
	};
}
