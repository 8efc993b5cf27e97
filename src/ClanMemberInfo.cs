/// <summary>
/// Immutable record of one clan member's name, rank, standing and presence; every field is readonly
/// and set only by the constructor.
/// </summary>
internal sealed class ClanMemberInfo
{
	public readonly string Name;
	public readonly ItemSource Rank;
	public readonly FlagCountMessage Standing;
	public readonly ImageData Presence;
	public ClanMemberInfo (string name, ItemSource rank, FlagCountMessage standing, ImageData presence)
	{
		this.Name = name;
		this.Rank = rank;
		this.Standing = standing;
		this.Presence = presence;
	}
}
