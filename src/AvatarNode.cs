/*
 * Svelto ECS node that gives an entity's weapon, body, team, cloak-event, movement and link data
 * under its ID.
 */
using Svelto.ECS;

internal sealed class AvatarNode : NodeWithID
{
	public WeaponData Weapon;
	public BodyData Body;
	public TeamComponent Inventory;
	public CloakEquipEvent Weapons;
	public MovementData2 Physics;
	public LinkData Input;

	public AvatarNode()
	{}
}
