/// <summary>
/// Tells its observers that the local player taunts.
/// </summary>
internal sealed class ObserverHub2 : Svelto.Observer.Observable
{
}
