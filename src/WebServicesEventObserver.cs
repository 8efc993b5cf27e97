/*
 * Routes Photon web-service events by code and registers itself with the shared service instance
 * when constructed.
 */
using Services.Web.Photon;

internal sealed class WebServicesEventObserver : PhotonEventRouter<WebServicesEventCode>
{
    public WebServicesEventObserver(IPhotonEventDispatcher dispatcher) : base(dispatcher)
    {
        SharedServices.GetInstance().GetService().Register(this);
    }
}
