/*
 * Entity node pairing a body component with a cloak-equip event component.
 */
using Svelto.ECS;

internal sealed class OwnerNode : NodeWithID
{
	public BodyData Body;

	public CloakEquipEvent Link;
}
