/// <summary>
/// Engine that the battle context adds to the entity engines root and the ticker, with the observer
/// of what the player spawn engine publishes once the bots' loadouts are done; its callers give it
/// nothing else to do.
/// </summary>
internal sealed class ShopSpawnEngine : Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickableBase
{
    public ShopSpawnEngine(ObservableAdapter spawnedObserver)
    {
    }
}
