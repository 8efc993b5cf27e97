/*
 * Plain Observable of int whose only added member is a parameterless constructor.
 */
using Svelto.Observer;

internal sealed class IntObservable5 : Observable<int>
{
    public IntObservable5() { }
}
