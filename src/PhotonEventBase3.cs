using SocialServiceLayer.Photon;

/// <summary>
/// Listener of a social service event: its event code is the one that routes the event to it.
/// </summary>
internal abstract class PhotonEventBase3 : WeakEventBroadcaster
{
	public abstract SocialEventCode GetEventCode();

	public override int GetListenerCount()
	{
		return (byte)this.GetEventCode();
	}
}
