/// <summary>
/// Updates a friend's cached clan name from a Photon event, then passes the name pair on.
/// </summary>
internal sealed class FriendClanChangedHandler : SocialEventCommand<NamePair>, ConnectionStateEvent, IDataReceiver<NamePair>, IEventSource
{
	public override SocialServiceLayer.Photon.SocialEventCode EventCode()
	{
		return SocialServiceLayer.Photon.SocialEventCode.FriendClanChanged;
	}
	protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData)
	{
		// Parameter 1 holds the friend name and parameter 31 the clan name. The casts throw if
		// either is missing or not a string.
		string text = (string)eventData.Parameters[1];
		string text2 = (string)eventData.Parameters[31];
		System.Collections.Generic.List<Friend> friends = SessionCache.friends;
		for (int i = 0; i < friends.Count; i++)
		{
			Friend friend = friends[i];
			if (friend.Name == text)
			{
				friend.ClanName = text2;
				// Only the first friend whose name matches exactly is updated. The pair is
				// dispatched even when no friend matches.
				break;
			}
		}
		this.Dispatch(new NamePair(text, text2));
	}
}
