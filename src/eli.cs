using Simulation.SinglePlayer.Rewards;

/// <summary>
/// The score of the local player's machine, starting from the score given.
/// </summary>
internal sealed class eli : IAIScoreComponent
{
	public eli(int score)
	{
		this.score = score;
	}

	public int score { get; set; }
}
