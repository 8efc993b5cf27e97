/*
 * Describes an entity built from an EntityRemovalNode and a ParticleNode, filled from the
 * implementors passed to the constructor.
 */
using Svelto.ECS;

internal sealed class NodeEntityDescriptor4 : EntityDescriptor
{
	/// <summary>
	/// Built once in the static constructor and shared by every instance.
	/// </summary>
	private static readonly INodeBuilder[] nodesToBuild;

    static NodeEntityDescriptor4() 
    {
        nodesToBuild = new INodeBuilder[] {
            new NodeBuilder<EntityRemovalNode>(),
            new NodeBuilder<ParticleNode>()
        };
    }

	public NodeEntityDescriptor4(params object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
