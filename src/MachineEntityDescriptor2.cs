/*
 * Describes a machine entity as six node builders, which go to the base descriptor together with
 * the caller's implementors.
 */
using Svelto.ECS;

/// <summary>
/// Entity descriptor for machine entities.
/// </summary>
sealed class MachineEntityDescriptor2 : EntityDescriptor
{
	/// <summary>
	/// Static and readonly, so every descriptor instance shares this one array.
	/// </summary>
	static readonly Svelto.ECS.INodeBuilder[] _nodesToBuild =
	{
		new Svelto.ECS.NodeBuilder<VehicleNode6>(), new Svelto.ECS.NodeBuilder<MovementNode>(),
		new Svelto.ECS.NodeBuilder<AerofoilNode2>(),
		new Svelto.ECS.NodeBuilder<PlayerNode8>(), new Svelto.ECS.NodeBuilder<PlayerNode6>(),
		new Svelto.ECS.NodeBuilder<PlayerNode15>(),
	};

	public MachineEntityDescriptor2( object[] implementors ) : base( _nodesToBuild, implementors )
	{
	}
}
