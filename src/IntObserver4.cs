/*
 * Observer of int values, bound to the IntegerObservable given at construction.
 */
using Svelto.Observer;
using Svelto.Observer.IntraNamespace;

sealed class IntObserver4 : Observer<int>
{
    public IntObserver4(IntegerObservable observable) : base(observable)
    { }
}
