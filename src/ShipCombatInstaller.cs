/// <summary>
/// Registers a single relation between ItemLoadRequest and InventorySyncRequest when constructed.
/// </summary>
internal class ShipCombatInstaller : ServiceRelations2
{
    public ShipCombatInstaller()
    {
        AddRelation<ItemLoadRequest, InventorySyncRequest>();
    }
}
