/*
 * Holds a clan's info, its member entries and a float value, all set once at construction.
 */
using SocialServiceLayer;

internal sealed class ClanDataAnswer
{
    public readonly ClanInfo clanInfo;

    public readonly ClanMemberEntry[] members;

    public readonly float value;

    public ClanDataAnswer(ClanInfo clanInfo, ClanMemberEntry[] members, float value)
    {
        this.clanInfo = clanInfo;
        this.members = members;
        this.value = value;
    }
}
