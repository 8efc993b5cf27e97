/// <summary>
/// Hears the avatar loaded events that BrawlStateObservable broadcasts.
/// </summary>
internal sealed class AvatarObserverHub : Svelto.Observer.IntraNamespace.Observer<AvatarLoadedEvent>
{
  public AvatarObserverHub(BrawlStateObservable a) : base((Svelto.Observer.Observable<AvatarLoadedEvent>) a)
  {
  }
}
