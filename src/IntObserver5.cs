/*
 * Observer of int values from a DamageObserver.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserver5 : Observer<int>
{
    public IntObserver5(DamageObserver observable) : base(observable)
    {
    }
}
