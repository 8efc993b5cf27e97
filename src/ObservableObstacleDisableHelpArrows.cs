using Svelto.Observer;

/// <summary>
/// An observable that carries no value, observed by a SimpleObserver.
/// </summary>
internal class ObservableObstacleDisableHelpArrows : Observable
{
}
