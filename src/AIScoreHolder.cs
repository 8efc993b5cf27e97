/*
 * Holds a single integer score for an AI component, read and written through the score property.
 */
using Simulation.SinglePlayer.Rewards;

internal sealed class AIScoreHolder : IAIScoreComponent
{
	public AIScoreHolder()
	{
	}

	public int score
	{
		get
		{
			return this.scoreValue;
		}
		set
		{
			this.scoreValue = value;
		}
	}

	private int scoreValue;
}
