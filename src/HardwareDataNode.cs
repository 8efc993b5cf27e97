/*
 * Svelto ECS node that gives engines an entity's item holder and weapon info, identified by the
 * node's ID.
 */
using Svelto.ECS;

internal sealed class HardwareDataNode : NodeWithID
{
	public IItemHolder itemHolder;

	public WeaponInfo weaponInfo;
}
