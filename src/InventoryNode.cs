/// <summary>
/// Node giving engines an entity's inventory data, keyed by its ID.
/// </summary>
internal sealed class InventoryNode : Svelto.ECS.NodeWithID {
    public InventoryData Inventory;
    public InventoryNode() {
    }
}
