/*
 * Entity descriptor that builds one AuxiliaryContextRoot node from the given implementors.
 */
using UnityEngine;
using Svelto.ECS;

sealed class TeleportEntityDescriptor : EntityDescriptor
{
    static readonly INodeBuilder[] nodesToBuild = new INodeBuilder[] { new NodeBuilder<AuxiliaryContextRoot>() };

	public TeleportEntityDescriptor(object[] implementors) : base(nodesToBuild, implementors)
	{
	}
}
