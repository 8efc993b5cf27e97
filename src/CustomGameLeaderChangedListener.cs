using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Turns the server's custom-game-leader-changed event into the new leader's name and dispatches
/// it; the name stands under parameter 172, as in the refresh event.
/// </summary>
internal sealed class CustomGameLeaderChangedListener : EventRequestBase<string>, LeaderChangedEvent, IAnswerHandler<string>, IDataReceiver<string>, IEventSource
{
	public override WebServicesEventCode GetEventCode()
	{
		return WebServicesEventCode.CustomGameLeaderChanged;
	}

	protected override void HandleEvent(EventData a)
	{
		this.Dispatch((string)((Dictionary<byte, object>)a.Parameters)[(byte)172]);
	}
}
