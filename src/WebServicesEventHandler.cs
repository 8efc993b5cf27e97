/*
 * Event hub for WebServicesEventCode events, pairing the observer with the shared service.
 */
using Services.Web.Photon;

internal sealed class WebServicesEventHandler : EventHubBase<WebServicesEventCode>
{
	public WebServicesEventHandler(WebServicesEventObserver observer) : base(observer, SharedServices.GetInstance().GetService())
	{
	}
}
