/*
 * Bundles the weapon configuration, movement data and ammo data for an item entity.
 */
using Svelto.ECS;

internal sealed class ItemNode2 : NodeWithID
{
	public WeaponConfig weaponConfig;

	public MovementData2 movementData;

	public AmmoData ammoData;
}
