using System.Collections.Generic;

/// <summary>
/// The players whose machines have spawned in the battle, by name, registered once each machine
/// is placed and announced.
/// </summary>
internal sealed class RemoteMachineRegistry
{
	private readonly Dictionary<string, int> playerIds = new Dictionary<string, int>();

	public void aedu(string playerName, int playerId)
	{
		playerIds[playerName] = playerId;
	}
}
