/*
 * Observable of SpawnDescriptor values that adds nothing to the Svelto base.
 */
using Svelto.Observer;

internal sealed class ClanSeasonObservable : Observable<SpawnDescriptor>
{
}
