/*
 * Describes an entity built from a single AIBotNode3, filled from the given implementors.
 */
using Svelto.ECS;

sealed class MachineEntityDescriptor : EntityDescriptor
{
	static readonly INodeBuilder[] _nodesToBuild = new INodeBuilder[]
	{
		new NodeBuilder<AIBotNode3>()
	};

	public MachineEntityDescriptor(params object[] implementors) : base(_nodesToBuild, implementors) { }
}
