using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Carries the clan that the player joined, as the client publishes it under ClanJoinedEvent, to
/// its subscribers, the chat among them. The server sends no event of its own for it, so it
/// registers for the NotUsed code.
/// </summary>
internal sealed class ClanJoinedEventListener : SocialEventCommand<NameTriple>, ClanJoinedEvent, IDataReceiver<NameTriple>, IEventSource
{
	public override SocialEventCode EventCode()
	{
		return SocialEventCode.NotUsed;
	}

	protected override void HandleEvent(EventData eventData)
	{
		throw new NotSupportedException("no server event tells of joining a clan");
	}
}
