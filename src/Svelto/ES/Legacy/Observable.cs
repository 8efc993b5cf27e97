/*
 * Declares an empty generic class with no members or behaviour.
 */
namespace Svelto.ES.Legacy
{
    public class Observable<T>
    {
    }
}
