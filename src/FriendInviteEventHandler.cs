/*
 * Handles an incoming friend-invite event. It reads the sender's name and clan from the event
 * parameters, then finds that name in `SessionCache.friends` or appends a new entry, marking it as
 * invite pending. It copies the online flag and the avatar flag data onto the entry. Finally it
 * dispatches a `FriendListEntry` carrying the name and the whole list.
 */
using SocialServiceLayer.Photon;

internal sealed class FriendInviteEventHandler : SocialEventCommand<FriendListEntry>, FriendListUpdatedEvent, IDataReceiver<FriendListEntry>, IEventSource
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.FriendInviteReceived;
    }

    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        string name = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[(byte)SocialParameterCode.UserName];
        string clanName = (string)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[(byte)SocialParameterCode.ClanName];
        // -1 means no match; the first friend with the same name wins, and its status is reset to
        // pending.
        int index = -1;
        for (int i = 0; i < SessionCache.friends.Count; i++)
        {
            if (SessionCache.friends [i].Name == name)
            {
                Utility.Console.LogWarning(StringLookup.Lookup(1458830676));
                SessionCache.friends[i].InviteStatus = FriendInviteStatus.InvitePending;
                index = i;
                break;
            }
        }

        // A newly appended friend is always last, so its index is `Count - 1`.
        if (index == -1)
        {
            SessionCache.friends.Add(new Friend(name, FriendInviteStatus.InvitePending));
            index = SessionCache.friends.Count - 1;
        }
        SessionCache.friends[index].IsOnline = (bool)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[(byte)SocialParameterCode.IsOnline];
        ExitGames.Client.Photon.Hashtable demographics = (ExitGames.Client.Photon.Hashtable)((System.Collections.Generic.Dictionary<byte, object>)eventData.Parameters)[(byte)SocialParameterCode.AvatarInfo];
        SessionCache.friends[index].SetFlagCount(new FlagCountMessage((bool)demographics[StringLookup.Lookup(1458747091)], (int)demographics[StringLookup.Lookup(1458746918)]));
        // The clan is only overwritten when the event carries one, so an existing clan survives an
        // event without it.
        if (clanName != null)
        {
            SessionCache.friends[index].ClanName = clanName;
        }

        // `AsReadOnly` wraps the live list rather than copying it, so receivers see later changes
        // to the session cache.
        FriendListEntry entry = new FriendListEntry(name, SessionCache.friends.AsReadOnly());
        Dispatch(entry);
    }
}
