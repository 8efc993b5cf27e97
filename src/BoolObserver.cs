/*
 * Observer of bool values, tied to the given BoolObservable2 through the base constructor.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class BoolObserver : Observer<bool>
{
    public BoolObserver(BoolObservable2 observable) : base(observable)
    {
    }
}
