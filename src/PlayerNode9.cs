/*
 * An ECS node with an id, carrying one PlayerStatsBase reference.
 */
using Svelto.ECS;

internal sealed class PlayerNode9 : NodeWithID
{
	public PlayerNode9()
	{
	}

	public PlayerStatsBase PlayerState;
}
