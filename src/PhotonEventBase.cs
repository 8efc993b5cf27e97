/*
 * Base for web-service events; the listener count is the subclass's event code cast to byte.
 */
using Services.Web.Photon;

internal abstract class PhotonEventBase : WeakEventBroadcaster
{
    public abstract WebServicesEventCode GetEventCode();

    public override int GetListenerCount()
    {
        return (byte)this.GetEventCode();
    }
}
