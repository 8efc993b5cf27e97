namespace Simulation
{
	/// <summary>
	/// A player's teleport (blink), as the server tells it: whether it started, and who blinked.
	/// </summary>
	public struct NetworkPlayerBlinkedData
	{
		public bool teleportStarted;

		public int playerId;

		public NetworkPlayerBlinkedData(bool teleportStarted, int playerId)
		{
			this.teleportStarted = teleportStarted;
			this.playerId = playerId;
		}

		/// <summary>
		/// Overwrites both fields in place so an existing instance can be reused.
		/// </summary>
		public void SetValues(bool teleportStarted, int playerId)
		{
			this.teleportStarted = teleportStarted;
			this.playerId = playerId;
		}
	}
}
