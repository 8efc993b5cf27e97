/*
 * Observable type that carries AvatarLoadedEvent values to its observers; it adds no members.
 */
using Svelto.Observer;

internal sealed class BrawlStateObservable : Observable<AvatarLoadedEvent>
{
}
