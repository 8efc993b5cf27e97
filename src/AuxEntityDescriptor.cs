/*
 * Describes an entity built from a single DefaultEngine node, with the caller's implementors.
 */
using Svelto.ECS;

internal sealed class AuxEntityDescriptor : EntityDescriptor
{
	/// <summary>
	/// Built once in the static constructor and shared by every instance.
	/// </summary>
	private static readonly INodeBuilder[] nodesToBuild;

	static AuxEntityDescriptor()
	{
		nodesToBuild = new INodeBuilder[] { new NodeBuilder<DefaultEngine>() };
	}

	public AuxEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
