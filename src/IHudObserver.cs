/*
 * Observer of CompactRecord values, bound to the given AnswerObservable at construction.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IHudObserver : Observer<CompactRecord>
{
    public IHudObserver(AnswerObservable observable) : base(observable)
    {
    }
}
