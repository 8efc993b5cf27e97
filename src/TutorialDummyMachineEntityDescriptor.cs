using Svelto.ECS;

/// <summary>
/// Entity of the tutorial's dummy machine: the nodes of a player's machine that its implementors
/// fill (owner, input, rigidbody, movement state and removal).
/// </summary>
internal sealed class TutorialDummyMachineEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<EntityRemovalNode>(),
		new NodeBuilder<EntityNodeWithParts>(),
		new NodeBuilder<EntityNode3>(),
		new NodeBuilder<ReferenceNode>(),
		new NodeBuilder<StatusNode2>()
	};

	public TutorialDummyMachineEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
