using Svelto.Observer.IntraNamespace;

/// <summary>
/// Observer of the int values of a fire observable.
/// </summary>
internal sealed class FireObserver : Observer<int>
{
	public FireObserver(IntObservable observable) : base(observable)
	{
	}
}
