namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// Byte-backed request codes for friends, platoons, settings, chat, clans, and season or battle
    /// rewards. Values are explicit and not contiguous, so a member's number can't be inferred from
    /// its position.
    /// </summary>
    public enum SocialOperationCode : byte
    {
        InviteFriend = 0,
        AcceptFriend = 1,
        DeclineFriend = 2,
        RemoveFriend = 3,
        RequestFriendList = 4,
        CancelFriendInvite = 5,
        MyAvatarHasChanged = 6,
        /// <summary>
        /// Numbering jumps from 6 to 10 here; 7 to 9 are unassigned.
        /// </summary>
        InviteToPlatoon = 10,
        AcceptPlatoonInvite = 11,
        DeclinePlatoonInvite = 12,
        LeavePlatoon = 13,
        KickFromPlatoon = 14,
        /// <summary>
        /// 15 and 16 are unassigned.
        /// </summary>
        SetPlatoonMemberStatus = 17,
        GetPlatoonData = 18,
        GetPlatoonInvites = 19,
        /// <summary>
        /// 20 to 23 are unassigned.
        /// </summary>
        GetSettings = 24,
        SetSetting = 25,
        /// <summary>
        /// Numbering jumps from 25 to 30.
        /// </summary>
        StartFriendChat = 30,
        CreateClan = 31,
        SearchClans = 32,
        GetClanInfo = 33,
        JoinClan = 34,
        InviteToClan = 35,
        AcceptClanInvite = 36,
        DeclineClanInvite = 37,
        ChangeClanMemberRank = 38,
        GetClanInvites = 39,
        LeaveClan = 40,
        RemoveFromClan = 41,
        ChangeClanData = 42,
        GetMyClanInfo = 43,
        DeclineAllClanInvites = 44,
        CancelClanInvite = 45,
        RenameClan = 46,
        /// <summary>
        /// 47 to 49 are unassigned.
        /// </summary>
        FetchSeasonRewards = 50,
        ReclaimSeasonRewardsRequest = 51,
        ValidateSeasonRewardsRequest = 52,
        GetNewPreviousBattleRewardsRequest = 53,
        HasNewPreviousBattleRewardsRequest = 54,
        SeenPreviousBattleRewardsRequest = 55,
        DistributePostBattleXPUpdatesRequest = 56,
        PollClanExperience = 57,
        GetPlayerCanBeInvitedToCustomGame = 58,
        GetPlayerCanBeInvitedToRegularParty = 59
    }
}
