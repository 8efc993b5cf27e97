/*
 * Keeps per-actor integer totals keyed by stat id. An actor must be added before its stats are
 * added or read, because lookups index the outer dictionary directly and throw on unknown ids.
 */
using System.Collections.Generic;

internal sealed class ActorStatTable
{
	readonly Dictionary<int, Dictionary<uint, int>> _statsByActor = new Dictionary<int, Dictionary<uint, int>>();

	public void AddActor(int actorId)
	{
		_statsByActor.Add(actorId, new Dictionary<uint, int>());
	}

	public void RemoveActor(int actorId)
	{
		_statsByActor.Remove(actorId);
	}

	public bool HasActor(int actorId)
	{
		return _statsByActor.ContainsKey(actorId);
	}

	/// <summary>
	/// The first call for a stat stores the amount and later calls add to it: AddStat(1, 5, 3) then
	/// AddStat(1, 5, 4) leaves stat 5 of actor 1 at 7.
	/// </summary>
	public void AddStat(int actorId, uint statId, int amount)
	{
		if (!_statsByActor[actorId].ContainsKey(statId))
		{
			_statsByActor[actorId].Add(statId, amount);
		}
		else
		{
			_statsByActor[actorId][statId] += amount;
		}
	}

	public Dictionary<uint, int> GetActorStats(int actorId)
	{
		return _statsByActor[actorId];
	}
}
