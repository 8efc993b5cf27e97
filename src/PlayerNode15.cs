/*
 * A Svelto.ECS node with an ID, a weapon config field and an item holder field.
 */
using Svelto.ECS;

internal sealed class PlayerNode15 : NodeWithID
{
	public WeaponConfig PlayerId;

	public IItemHolder PlayerInfo;
}
