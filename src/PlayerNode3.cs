/*
 * Holds one entity's components as public fields for the Svelto ECS node system.
 */
using Svelto.ECS;

sealed class PlayerNode3 : NodeWithID
{
  public WeaponConfig Motion;
  public HitEvents Aiming;
  public IItemHolder Weapons;
  public OwnershipData Shield;
  public VisualComponent Visuals;
  public InventoryData3 Stats;
  public InventoryComponent Inventory;
  public StatusComponent Status;
  public MovementData Network;
}
