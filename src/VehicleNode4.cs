/*
 * ECS node type extending NodeWithID that groups nine public component and data fields and has no
 * behaviour of its own.
 */
using Svelto.ECS;

internal sealed class VehicleNode4 : NodeWithID
{
	public WeaponConfig ownerNode;

	public HitEvents movement;

	public IItemHolder weapon;

	public OwnershipData ownershipData;

	public VisualComponent visualComponent;

	public VisibilityData visibilityData;

	public InventoryData3 inventoryData;

	public InventoryComponent inventoryComponent;

	public MovementData movementData;

	public VehicleNode4()
	{
	}
}
