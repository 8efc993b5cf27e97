/// <summary>
/// Manages the `PlayerRecord` registry held by `UserStatsProvider`. Whenever the registry is
/// cleared or replaced, it executes a `ClanStatsRequest` carrying a read-only view of the resulting
/// contents. `PublishCatalog` only forwards its entries to `LoadEntries`, and
/// `OnDependenciesInjected` does nothing here.
/// </summary>
internal sealed class ItemCatalogService : UserStatsProvider
{
    public ItemCatalogService()
    {
    }

    public override void OnDependenciesInjected()
    {
    }   

    public void ClearCatalog()
    {
        Registry.Clear();
        RequestFactory.Create<ClanStatsRequest, Svelto.DataStructures.ReadOnlyDictionary<string, PlayerRecord>>(new Svelto.DataStructures.ReadOnlyDictionary<string, PlayerRecord>(Registry)).Execute();
    }

    public void SetCatalog(System.Collections.Generic.Dictionary<string, PlayerRecord> entries)
    {
        Registry = entries;
        RequestFactory.Create<ClanStatsRequest, Svelto.DataStructures.ReadOnlyDictionary<string, PlayerRecord>>(new Svelto.DataStructures.ReadOnlyDictionary<string, PlayerRecord>(Registry)).Execute();
    }

    public void PublishCatalog(Svelto.DataStructures.ReadOnlyDictionary<string, PlayerRecord> entries)
    {
        LoadEntries(entries);
    }
}
