/// <summary>
/// Whose avatar an image is. The default, Player, is a player's own avatar; the image loader and
/// the texture cache keep every other kind apart from it.
/// </summary>
public enum ClanAction
{
	Player,
	Clan,
	ClanAvatar,
	Create,
	None,
	On,
	Primary,
	Secondary,
	AllyTeamMember,
	EnemyTeamMember,
	Party,
	FRIEND_INVITATION
}
