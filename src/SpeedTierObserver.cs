/*
 * Observes int values, handing the given IntObservable5 to its base constructor.
 */
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;

sealed class SpeedTierObserver : Svelto.Observer.IntraNamespace.Observer<int>
{
    public SpeedTierObserver(IntObservable5 tier) : base(tier)
    {
    }
}
