using Simulation;
using Svelto.ECS;

/// <summary>
/// Describes a target entity as a single AIBotNode built from the implementors that are passed in.
/// </summary>
internal sealed class TargetEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] NodeBuilders = new INodeBuilder[]
	{
		new NodeBuilder<AIBotNode>()
	};

	public TargetEntityDescriptor(params object[] implementors) : base(TargetEntityDescriptor.NodeBuilders, implementors)
	{
	}
}
