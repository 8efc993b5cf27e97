using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

/// <summary>
/// Handles the player left room event received from the chat server.
/// </summary>
sealed class PlayerLeftRoomEventHandler : ChatEventHandlerBase<StringPair2>, ChannelMemberLeftEvent, IDataReceiver<StringPair2>, IEventSource
{
	public PlayerLeftRoomEventHandler()
	{
	}

	#region public functions

	public override ChatEventCode EventCode()
	{
		return ChatEventCode.PlayerLeftRoom;
	}

	protected override void HandleEvent( EventData eventData )
	{
		// Parameter 3 holds the player id and 22 the channel; a missing key throws and a
		// non-string value fails the cast.
		string playerId = (string)eventData.Parameters[ 3 ];
		string channelName = (string)eventData.Parameters[ 22 ];
		// Observers get the player and channel as one pair.
		Dispatch( new StringPair2( playerId, channelName ) );
	}

	#endregion
}
