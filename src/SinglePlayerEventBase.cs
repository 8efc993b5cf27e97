/*
 * Weak broadcaster base whose listener count reports the subclass's event code cast to a byte.
 */
using SinglePlayerServiceLayer.Photon;

internal abstract class SinglePlayerEventBase : WeakEventBroadcaster {
	public abstract SinglePlayerEventCode EventCode();

	protected SinglePlayerEventBase() {
	}

	public override int GetListenerCount() {
		return (byte)EventCode();
	}
}
