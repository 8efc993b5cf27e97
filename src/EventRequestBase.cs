/*
 * Dispatcher base whose listener count reports its event code, truncated to a byte, as an int.
 */
using Services.Web.Photon;

internal abstract class EventRequestBase<T0> : WeakEventDispatcher<T0>
{
	protected EventRequestBase()
	{
	}

	public override int GetListenerCount()
	{
		return (int)((byte)this.GetEventCode());
	}

	public abstract WebServicesEventCode GetEventCode();
}
