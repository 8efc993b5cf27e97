/// <summary>
/// The kind of a chat channel; the chat server sends it as a number.
/// </summary>
public enum ChannelType
{
	None,
	Public,
	Private,
	Clan,
	Platoon,
	Custom,
	CustomGame,
	Battle,
	BattleTeam
}
