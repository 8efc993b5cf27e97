using Svelto.ECS;

/// <summary>
/// ECS node gathering ownership, visibility, inventory and movement components for one entity.
/// </summary>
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

	public OwnershipData playerHit { get { return ownershipData; } }
	public VisualComponent selfHit { get { return visualComponent; } }
	public VisibilityData environmentHit { get { return visibilityData; } }
	public InventoryData3 protoniumHit { get { return inventoryData; } }
	public InventoryComponent fusionShieldHit { get { return inventoryComponent; } }
	public MovementData equalizerHit { get { return movementData; } }

	public VehicleNode4()
	{
	}
}
