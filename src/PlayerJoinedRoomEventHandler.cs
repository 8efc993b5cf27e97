/*
 * Turns a Photon player-joined event into a SlotInfo and dispatches it, reading parameters by
 * fixed keys whose casts assume each is present with that type.
 */
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class PlayerJoinedRoomEventHandler : ChatEventHandlerBase<SlotInfo>, ChannelMemberJoinedEvent
{
	public override ChatEventCode EventCode()
	{
		return ChatEventCode.PlayerJoinedRoom;
	}

	protected override void HandleEvent(EventData eventData)
	{
		string nickname = (string)eventData.Parameters[3];
		string userId = (string)eventData.Parameters[22];
		ItemSource communityRole = (ItemSource)eventData.Parameters[23];
		bool flag = (bool)eventData.Parameters[24];
		// The flag at key 24 chooses the layout: when true, squad id is 0 and PNG bytes come from
		// key 26; when false, squad id comes from key 25 and no image is read.
		int squadId;
		if (flag)
		{
			squadId = 0;
		}
		else
		{
			squadId = (int)eventData.Parameters[25];
		}
		byte[] rawPng;
		if (flag)
		{
			rawPng = (byte[])eventData.Parameters[26];
		}
		else
		{
			rawPng = null;
		}
		SlotInfo value = new SlotInfo(nickname, userId, communityRole, new FlagCountMessage(flag, squadId), new ImageData(rawPng, ImageFormats.Png));
		this.Dispatch(value);
	}
}
