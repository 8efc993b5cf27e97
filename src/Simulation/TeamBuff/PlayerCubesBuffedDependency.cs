namespace Simulation.TeamBuff
{
	/// <summary>
	/// A player's cubes were buffed: their new total and current health, and the buff's ratio.
	/// </summary>
	internal struct PlayerCubesBuffedDependency
	{
		public readonly int playerId;
		public readonly int initialTotalHealth;
		public readonly int currentHealth;
		public readonly float buffAmount;

		public PlayerCubesBuffedDependency(int playerId, int initialTotalHealth, int currentHealth, float buffAmount)
		{
			this.playerId = playerId;
			this.initialTotalHealth = initialTotalHealth;
			this.currentHealth = currentHealth;
			this.buffAmount = buffAmount;
		}
	}
}
