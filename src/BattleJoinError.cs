/// <summary>
/// Why the lobby refused or dropped a player's request to join a battle, by the code the lobby
/// sends; the text shown for each is looked up by its name.
/// </summary>
internal enum BattleJoinError
{
}
