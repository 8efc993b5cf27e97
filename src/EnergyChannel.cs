using Svelto.Observer;

/// <summary>
/// Carries the float values that the simulation engines dispatch to the zoom observer.
/// </summary>
internal sealed class EnergyChannel : Observable<float>
{
}
