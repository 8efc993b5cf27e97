/// <summary>
/// Routes single-player event codes and registers itself with the service provider as soon as it is
/// constructed.
/// </summary>
internal sealed class SinglePlayerEventListener : PhotonEventRouter<SinglePlayerServiceLayer.Photon.SinglePlayerEventCode> {
    public SinglePlayerEventListener(IBindingsMarker a) : base(a) {
        ServiceSingleton.Instance().GetProvider().Register(this);
    }
}
