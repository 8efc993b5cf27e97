/// <summary>
/// A parameterless observable that SimpleObserver listens to; the respawn observable of a match is
/// one.
/// </summary>
internal class ObservableObstacleDisableHelpArrows : Svelto.Observer.Observable
{
}
