/*
 * Observer of int values, bound to the empty-ammo dispatcher passed to the base.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntObserver3 : Observer<int>

{

    public IntObserver3(EmptyAmmoDispatcher dispatcher) : base(dispatcher)
    {
    }
}
