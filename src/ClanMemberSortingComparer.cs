using System.Collections.Generic;

/// <summary>
/// Orders clan members so that members who are not invited come before invited ones, online before
/// offline, and higher season XP first within the same status.
/// </summary>
sealed class ClanMemberSortingComparer : IComparer<SocialServiceLayer.IClanMemberListSortingData>
{
    public int Compare(SocialServiceLayer.IClanMemberListSortingData a, SocialServiceLayer.IClanMemberListSortingData b)
    {
        int scoreA = a.IsInvited
            ? -500
            : 500 + (a.OnlineStatus ? 100 : -100) + (a.SeasonXP > b.SeasonXP ? 1 : -1);
        int scoreB = b.IsInvited
            ? -500
            : 500 + (b.OnlineStatus ? 100 : -100) + (b.SeasonXP > a.SeasonXP ? 1 : -1);

        // Example: a is online with 200 XP and b is online with 100 XP, giving scoreA 601 and
        // scoreB 599, so the result is -2 and a sorts first; equal XP gives both -1 and ties.
        return scoreB - scoreA;
    }
}
