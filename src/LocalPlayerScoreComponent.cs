using Simulation.SinglePlayer.Rewards;

/// <summary>
/// The score of the local player's machine, starting from the score given, the level of the
/// player's robot, which is its mastery level.
/// </summary>
internal sealed class LocalPlayerScoreComponent : IAIScoreComponent, IPlayerRobotMasteryComponent
{
	public LocalPlayerScoreComponent(int score)
	{
		this.score = score;
	}

	public int score { get; set; }

	public int masteryLevel
	{
		get { return score; }
	}
}
