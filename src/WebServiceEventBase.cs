/*
 * A base for web service signals whose subclasses name a response event code. GetListenerCount
 * returns that code cast to byte instead of counting listeners.
 */
using Svelto.Utilities;
using Svelto.ServiceLayer;
using ServiceLayer.Utils;
using Services.Web.Photon;

internal abstract class WebServiceEventBase<TServiceRequest, TServiceResponse> : WeakActionSignal<TServiceRequest, TServiceResponse>
{
	public abstract WebServicesEventCode GetServiceResponseEventCode();

	protected WebServiceEventBase()
	{
	}

	public override int GetListenerCount()
	{
		return (byte)GetServiceResponseEventCode();
	}
}
