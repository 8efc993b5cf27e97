using Svelto.Observer;

/// <summary>
/// Carries the weapon lock's motion data to its observers.
/// </summary>
internal sealed class EventDispatcher2 : Observable<MotionData>
{
}
