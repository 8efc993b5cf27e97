/// <summary>
/// Tells the respawn engine, through a SimpleObserver, that a respawn is requested.
/// </summary>
internal sealed class RespawnObservable : ObservableObstacleDisableHelpArrows
{
}
