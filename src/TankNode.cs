/*
 * ECS node type extending NodeWithID with five public component fields and no behaviour of its
 * own.
 */
using Svelto.ECS;

internal sealed class TankNode : NodeWithID
{
	public ModuleEquipEvent position;

	public WeaponConfig rotation;

	public IRadarState health;

	public WeaponInfo weapon;

	public IActivatable owner;

	public TankNode()
	{
	}
}
