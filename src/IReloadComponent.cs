/// <summary>
/// Whether a player's weapon is reloading, and how far the reload has gone.
/// </summary>
internal interface IReloadComponent
{
    bool IsReloading();
    float GetReloadProgress();
}
