using System;
using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Carries the name of a player who joined the custom game, as the client publishes it under
/// CustomGamePlayerJoinedEvent, to its subscribers, the chat among them. No web services event
/// tells of it, so it registers under a code that no event has.
/// </summary>
internal sealed class CustomGamePlayerJoinedListener : EventRequestBase<StringHolder>, CustomGamePlayerJoinedEvent, IAnswerHandler<StringHolder>, IDataReceiver<StringHolder>, IEventSource
{
	public override WebServicesEventCode GetEventCode()
	{
		return (WebServicesEventCode)byte.MaxValue;
	}

	protected override void HandleEvent(EventData a)
	{
		throw new NotSupportedException("no server event tells of a player joining the custom game");
	}
}
