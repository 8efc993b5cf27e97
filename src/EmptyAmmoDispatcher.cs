using Svelto.Observer;

/// <summary>
/// Dispatches the id of a weapon node that tried to fire with an empty clip.
/// </summary>
internal sealed class EmptyAmmoDispatcher : Observable<int>
{
}
