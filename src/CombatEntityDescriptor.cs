/*
 * Describes a combat entity as five nodes built over the supplied implementors; the builder array
 * is static and shared by every instance.
 */
using Svelto.ECS;

internal sealed class CombatEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<ItemNode2>(),
		new NodeBuilder<PlayerNode8>(),
		new NodeBuilder<PlayerNode6>(),
		new NodeBuilder<PlayerNode15>()
	};

	public CombatEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
