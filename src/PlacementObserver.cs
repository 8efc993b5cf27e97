using Svelto.Observer.IntraNamespace;

/// <summary>
/// Observer of the reasons that a cube could not be placed; bound to their observable at
/// construction.
/// </summary>
internal sealed class PlacementObserver : Observer<InvalidPlacementType>
{
	public PlacementObserver(InvalidPlacementObservable observable) : base(observable)
	{
	}
}
