/*
 * Declares an ECS node, derived from NodeWithID, that only groups nine public component references
 * and has no logic.
 */
using Svelto.ECS;

internal sealed class CapturePointNode : NodeWithID
{
	public WeaponConfig Config;

	public PositionComponent Health;

	public IItemHolder Team;

	public CameraDataNode Movement;

	public ICollisionEvents Weapon;

	public MachineEvents Visibility;

	public AmmoContainer Target;

	public HitEvents Spotter;

	public PathingComponent Pathing;
}
