/// <summary>
/// The local player's ids in the battles the client starts itself (test mode, single player):
/// there the local player is the first player, id 0, and is shown under the signed-in user's name.
/// </summary>
internal sealed class PlayerIdSource
{
	public void GetPlayerId(out uint playerId)
	{
		playerId = 0u;
	}

	public void ahdo(out string displayName)
	{
		displayName = Authentication.User.Instance().Username;
	}
}
