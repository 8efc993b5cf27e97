using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Turns the server's custom game invitation into a lobby entry and dispatches it. The invitation
/// carries the session's settings under parameter 189, as the pending invitation's answer does:
/// its title, its id, the limit and whether it is enabled.
/// </summary>
internal sealed class CustomGameInvitationListener : EventRequestBase<LobbyEntry>, GameCreatedEvent, IAnswerHandler<LobbyEntry>, IDataReceiver<LobbyEntry>, IEventSource
{
	public override WebServicesEventCode GetEventCode()
	{
		return WebServicesEventCode.CustomGameInvitationEvent;
	}

	protected override void HandleEvent(EventData a)
	{
		GameRoomSettings settings = new GameRoomSettings();
		settings.Load((Hashtable)a.Parameters[189]);
		this.Dispatch(new LobbyEntry(settings.Title, settings.Description, settings.Limit.IsEnabled, settings.Limit.Amount, settings.IsEnabled));
	}
}
