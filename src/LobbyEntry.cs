/// <summary>
/// Readonly description of a lobby: its name, id and privacy flag, plus a limit flag and count that
/// the constructor combines into one FlagCountMessage.
/// </summary>
internal sealed class LobbyEntry
{
	public LobbyEntry(string lobbyName, string lobbyId, bool hasLimit, int limitCount, bool isPrivate)
	{
		this.lobbyName = lobbyName;
		this.lobbyId = lobbyId;
		this.limits = new FlagCountMessage(hasLimit, limitCount);
		this.isPrivate = isPrivate;
	}

	public readonly string lobbyName;
	public readonly string lobbyId;
	public readonly FlagCountMessage limits;
	public readonly bool isPrivate;
}
