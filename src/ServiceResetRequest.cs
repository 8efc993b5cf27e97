/*
 * A service request whose Execute flushes the shared chat instance.
 */
using Svelto.ServiceLayer;

internal sealed class ServiceResetRequest : ServiceRequestBase4, IServiceRequest
{
	public void Execute()
	{
		ChatSingleton.GetInstance().Flush();
	}
}
