/// <summary>
/// Raised when a player asks the local server for a respawn point; the respawn engine answers it.
/// </summary>
internal sealed class RespawnObservable : ObservableObstacleDisableHelpArrows
{
}
