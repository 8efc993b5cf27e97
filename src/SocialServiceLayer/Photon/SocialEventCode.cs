namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// The events that the social server sends. Each number must match the server's; the server
    /// stand-in uses these.
    /// </summary>
    public enum SocialEventCode : byte
    {
        NotUsed = 0,
        FriendInviteReceived = 1,
        FriendInviteAccepted = 2,
        FriendInviteDeclined = 3,
        FriendStatusUpdate = 4,
        FriendCount = 5,
        AllFriendsOffline = 6,
        AvatarUpdated = 7,
        FriendClanChanged = 8,
        PlatoonInviteReceived = 9,
        PlatoonMemberAdded = 10,
        PlatoonMemberLeft = 11,
        PlatoonMemberStatusChanged = 12,
        PlatoonLeaderChanged = 13,
        PlatoonDisbanded = 14,
        PlatoonInviteCancelled = 15,
        KickedFromPlatoon = 16,
        ClanInviteReceived = 20,
        ClanInviteCancelled = 21,
        ClanDataChanged = 22,
        ClanMemberDataChanged = 23,
        ClanMemberLeft = 24,
        ClanMemberXPChanged = 25,
        ClanRenamed = 26,
        RemovedFromClan = 27,
        ClanMemberJoined = 28,
    }
}
