/*
 * Member record for a clan member list. It holds the name, status, rank info, role, online flag
 * and season XP behind getter and setter pairs, and it computes IsInvited, IsLeader and IsOfficer
 * from the stored status and role on every read. FromHashtable builds an entry from a Photon
 * Hashtable whose keys are resolved through StringLookup.
 */
using SocialServiceLayer;

internal sealed class ClanMemberEntry : IClanMemberListSortingData
{
	public readonly string               Name;

	private ItemState2                   _status;
	private FlagCountMessage             _rankInfo;
	private ClanRole                     _role;
	private bool                         _online;
	private int                          _seasonXp;

	/// <summary>
	/// Mirrors IsOnline(), so both read the same _online field.
	/// </summary>
	public bool                          OnlineStatus => IsOnline();

	public bool                          IsInvited     => GetStatus() == ItemState2.Invited;
	public ItemState2                    GetStatus()       => _status;
	public void                          SetStatus(ItemState2 value) => _status = value;

	public bool                          IsLeader      => GetRole() == ClanRole.Leader;
	public bool                          IsOfficer     => GetRole() == ClanRole.Officer;
	public ClanRole                      GetRole()       => _role;
	public void                          SetRole(ClanRole value) => _role = value;

	public bool                          IsOnline() => _online;
	public void                          SetOnline(bool value) => _online = value;

	public int                           SeasonXP => _seasonXp;
	public void                          SetSeasonXp(int value) => _seasonXp = value;

	/// <summary>
	/// Assigns each value through its setter, the same path that later updates take.
	/// </summary>
	public ClanMemberEntry(string name, ItemState2 status, FlagCountMessage rankInfo, ClanRole role, bool online, int seasonXp)
	{
		Name = name;
		SetStatus(status);
		SetRankInfo(rankInfo);
		SetRole(role);
		SetOnline(online);
		SetSeasonXp(seasonXp);
	}

	/// <summary>
	/// Each value is fetched by a looked-up key and cast directly to its type. A value stored under
	/// a different boxed type throws InvalidCastException at its cast.
	/// </summary>
	public static ClanMemberEntry FromHashtable(ExitGames.Client.Photon.Hashtable ht)
	{
		var a = (string) ht[StringLookup.Lookup(1458828877)];
		var b = (ItemState2) ht[StringLookup.Lookup(1458829754)];
		var f = (bool) ht[StringLookup.Lookup(1458747091)];
		// When the flag f is true, the integer is never read and 0 is used, so the key needs to be
		// present only when f is false.
		var g = f ? 0 : (int) ht[StringLookup.Lookup(1458746918)];
		var d = (ClanRole) ht[StringLookup.Lookup(1458829740)];
		var e = (bool) ht[StringLookup.Lookup(1458829721)];
		var h = (int) ht[StringLookup.Lookup(1458829718)];

		// The flag and the integer pair into the rank info. For example, f false and g 12 give
		// FlagCountMessage(false, 12), while f true always gives a count of 0.
		return new ClanMemberEntry(a, b, new FlagCountMessage(f, g), d, e, h);
	}

	public FlagCountMessage              GetRankInfo() => _rankInfo;
	public void                          SetRankInfo(FlagCountMessage value) => _rankInfo = value;
}
