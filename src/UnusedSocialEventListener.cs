/*
 * Social event listener registered for the NotUsed event code. Receiving such an event throws a
 * NotImplementedException with a looked-up message, so HandleEvent dispatches no RosterList.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class UnusedSocialEventListener : SocialEventCommand<RosterList>, ChatMessageEvent, IDataReceiver<RosterList>, IEventSource
{
	public UnusedSocialEventListener()
	{
	}

	public override SocialEventCode EventCode()
	{
		return SocialEventCode.NotUsed;
	}

	protected override void HandleEvent(EventData a)
	{
		throw new NotImplementedException(StringLookup.Lookup(1458765862));
	}
}
