using Svelto.Observer;

/// <summary>
/// Dispatches why a cube could not be placed where the player tried.
/// </summary>
internal sealed class InvalidPlacementObservable : Observable<InvalidPlacementType>
{
}
