/*
 * Base for event dispatchers whose listener count is the subclass's event code cast to a byte.
 */
using SinglePlayerServiceLayer.Photon;

abstract class PhotonEventBase2<T> : WeakEventDispatcher<T>
{
    public abstract SinglePlayerEventCode GetEventCode();

    public override int GetListenerCount()
    {
        return (byte)GetEventCode();
    }
}
