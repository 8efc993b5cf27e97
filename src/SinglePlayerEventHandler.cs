/// <summary>
/// Event hub for single-player event codes, built from a listener and the provider of the
/// ServiceSingleton instance.
/// </summary>
internal sealed class SinglePlayerEventHandler : EventHubBase<SinglePlayerServiceLayer.Photon.SinglePlayerEventCode> {
	public SinglePlayerEventHandler(SinglePlayerEventListener listener)
		: base(listener, ServiceSingleton.Instance().GetProvider()) {
	}
}
