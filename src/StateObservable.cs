/*
 * Observable of TransformSnapshot values that adds nothing to its base.
 */
using Svelto.Observer;

internal sealed class StateObservable : Observable<TransformSnapshot>
{
}
