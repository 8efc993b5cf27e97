/*
 * Before the base unload, a cached roster that reports IsNew is replaced with a new RosterList and
 * sent to listeners through Notify.
 */
using SocialServiceLayer.Photon;

internal sealed class SocialEventHandler : EventHubBase<SocialEventCode>
{
	public SocialEventHandler(SocialEventListener listener) : base(listener, GlobalEventBus.Instance().Registry())
	{
	}

	public override void RaiseUnloaded()
	{
		if (SessionCache.serviceCache.IsNew())
		{
			SessionCache.serviceCache = new RosterList();
			base.Notify<UnusedSocialEventListener, RosterList>(SessionCache.serviceCache);
		}
		base.RaiseUnloaded();
	}
}
