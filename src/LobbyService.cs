/// <summary>
/// One of the battle's bonus trackers: the battle contexts bind it and build it with their
/// listeners, and the weapons' startup resets it when the local player's machine has loaded in a
/// normal game mode. No caller names what it tracks, so it keeps nothing and its reset has nothing
/// to clear.
/// </summary>
internal sealed class LobbyService
{
	public void ResetState()
	{
	}
}
