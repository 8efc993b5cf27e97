using Svelto.Observer;
using Svelto.Observer.IntraNamespace;

/// <summary>
/// Observer of the motion data that the event dispatcher sends; bound to it at construction.
/// </summary>
internal sealed class MotionDataObserver : Observer<MotionData>
{
	public MotionDataObserver(EventDispatcher2 observable) : base(observable)
	{
	}
}
