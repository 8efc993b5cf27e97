/*
 * Observable that passes int values to its observers, adding nothing to its base type.
 */
using Svelto.Observer;

internal sealed class DamageObserver : Observable<int>
{
    public DamageObserver() : 
            base()
    {

    }
}
