/*
 * Base for social event signals whose subclasses supply the event code. GetListenerCount returns
 * that code narrowed to a byte, not a number of listeners.
 */
using SocialServiceLayer.Photon;

internal abstract class SocialEventHandlerBase<TParameter0, TParameter1> : WeakActionSignal<TParameter0, TParameter1>
{
	public abstract SocialEventCode GetEventCode();

	protected SocialEventHandlerBase()
		: base()
	{
	}

	public override int GetListenerCount()
	{
		return (byte)GetEventCode();
	}
}
