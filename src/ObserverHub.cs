using System;

/// <summary>
/// Tells who leads the match: LeaderChanged is raised with the new leader's id whenever an update
/// names another leader.
/// </summary>
internal sealed class ObserverHub
{
	private int leaderId = -1;

	public event Action<int> LeaderChanged;

	public void UpdateRank(int leader)
	{
		if (leader == leaderId)
		{
			return;
		}
		leaderId = leader;
		if (LeaderChanged != null)
		{
			LeaderChanged(leader);
		}
	}
}
