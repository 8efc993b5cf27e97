/// <summary>
/// Registers one relation from `ItemLoadRequest` to `InventorySyncRequest` with its base.
/// </summary>
internal sealed class ItemRelationSetup : ServiceRelations2
{
    public ItemRelationSetup()
    {
        this.AddRelation<ItemLoadRequest, InventorySyncRequest>();
    }
}
