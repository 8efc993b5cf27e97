/*
 * Entity node grouping a mech's position, item holder, item slots, shot stats and cube info.
 */
using Svelto.ECS;

internal sealed class MechNode : NodeWithID
{
	public PositionComponent movement;

	public IItemHolder health;

	public IItemSlots weapons;

	public ShotStats inventory;

	public CubeInfoSource visuals;
}
