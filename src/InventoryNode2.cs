/*
 * Pairs an InventoryComponent2 and a WeaponConfig under one entity ID.
 */
using Svelto.ECS;

internal sealed class InventoryNode2 : NodeWithID
{
    public InventoryComponent2 Inventory;
    public WeaponConfig Team;
}
