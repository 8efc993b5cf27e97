using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Tells its subscribers, the chat among them, that the player left the clan, as the client
/// publishes it under ClanLeftEvent. The server sends no event of its own for it, so it registers
/// for the NotUsed code.
/// </summary>
internal sealed class ClanLeftEventListener : PhotonEventBase3, ClanLeftEvent, IEventCodeProvider, IEventSource
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.NotUsed;
	}

	protected override void HandleEvent(EventData eventData)
	{
		throw new NotSupportedException("no server event tells of leaving a clan");
	}
}
