using Svelto.ServiceLayer;

/// <summary>
/// Keeps the battle outcome in the client cache (true for a win, false for a defeat) and marks
/// it pending, so ClientCacheFlagsRequest reports it once.
/// </summary>
internal sealed class BattleOutcomeCacheRequest : PlayerAliveRequest
{
    bool won;

    public void Inject(bool isAlive)
    {
        won = isAlive;
    }

    public void Execute()
    {
        ClientCache.isLoaded = won;
        ClientCache.isPending = true;
    }
}
