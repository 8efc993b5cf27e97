/*
 * Holds counters and per-target tallies for the local player, plus ping and marker bookkeeping,
 * with no logic beyond accumulation. Callers feed it events through the Add and Mark methods and
 * read it back through the getters, which hand out the live dictionaries rather than copies, so
 * changes made through them alter this record. Nothing here ages pings, enforces MaxPings or runs
 * the cooldown; those constants are only exposed for callers to apply.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The local player's battle record: kills, deaths, assists, damage and healing done, time played,
/// and for each target marked the damage, hits, distance and time; and the map pings and markers
/// with the ping cooldown.
/// </summary>
internal sealed class LocalPlayerBattleRecord : PingOverlayComponent
{
	int _killCount;
	int _deathCount;
	int _assistCount;
	float _totalDamage;
	float _totalHealing;
	float _elapsedTime;
	/// <summary>
	/// The four per-target maps are kept in step by AddTarget and RemoveTarget, but the Add methods
	/// can create an entry in one map alone for a target that was never added.
	/// </summary>
	readonly Dictionary<GameObject, float> _damageByTarget = new Dictionary<GameObject, float>();
	readonly Dictionary<GameObject, int> _hitsByTarget = new Dictionary<GameObject, int>();
	readonly Dictionary<GameObject, float> _distanceByTarget = new Dictionary<GameObject, float>();
	readonly Dictionary<GameObject, float> _timeByTarget = new Dictionary<GameObject, float>();
	/// <summary>
	/// Targets already counted as assists; this set guards MarkTarget against counting the same
	/// target twice.
	/// </summary>
	readonly HashSet<GameObject> _markedTargets = new HashSet<GameObject>();

	const int MaxPings = 3;
	const float PingLifetime = 5f;
	const float CooldownDuration = 10f;
	int _pingCount;
	float _cooldownTime;
	readonly Dictionary<GameObject, float> _pingTimes = new Dictionary<GameObject, float>();
	readonly Dictionary<GameObject, int> _pingOwners = new Dictionary<GameObject, int>();
	readonly Dictionary<GameObject, float> _markerTimes = new Dictionary<GameObject, float>();

	public int GetKillCount() { return _killCount; }
	public int GetDeathCount() { return _deathCount; }
	public int GetAssistCount() { return _assistCount; }
	public float GetTotalDamage() { return _totalDamage; }
	public float GetTotalHealing() { return _totalHealing; }
	public float GetElapsedTime() { return _elapsedTime; }
	public Dictionary<GameObject, float> GetDamageByTarget() { return _damageByTarget; }
	public Dictionary<GameObject, int> GetHitsByTarget() { return _hitsByTarget; }
	public Dictionary<GameObject, float> GetDistanceByTarget() { return _distanceByTarget; }
	public Dictionary<GameObject, float> GetTimeByTarget() { return _timeByTarget; }
	public void SetKillCount(int count) { _killCount = count; }
	public void SetDeathCount(int count) { _deathCount = count; }
	public void SetTotalDamage(float damage) { _totalDamage = damage; }
	public void SetTotalHealing(float healing) { _totalHealing = healing; }
	public void SetElapsedTime(float time) { _elapsedTime = time; }

	/// <summary>
	/// A target starts with nothing recorded against it.
	/// </summary>
	public void AddTarget(GameObject target)
	{
		// Overwrites any existing values, which is what lets ClearTarget reset a target to zero.
		_damageByTarget[target] = 0f;
		_hitsByTarget[target] = 0;
		_distanceByTarget[target] = 0f;
		_timeByTarget[target] = 0f;
	}

	public void RemoveTarget(GameObject target)
	{
		_damageByTarget.Remove(target);
		_hitsByTarget.Remove(target);
		_distanceByTarget.Remove(target);
		_timeByTarget.Remove(target);
		// Unmarking here does not lower _assistCount, and the target's share of _totalDamage stays
		// in the total.
		_markedTargets.Remove(target);
	}

	/// <summary>
	/// Keeps the target but forgets what was recorded against it.
	/// </summary>
	public void ClearTarget(GameObject target)
	{
		AddTarget(target);
		// Because the mark is dropped while _assistCount stays, marking the same target again
		// counts once more: marking A gives 1, ClearTarget(A), then marking A gives 2.
		_markedTargets.Remove(target);
	}

	/// <summary>
	/// The assist count is the number of targets marked; marking a target again changes nothing.
	/// </summary>
	public void MarkTarget(GameObject target)
	{
		if (_markedTargets.Add(target))
			_assistCount++;
	}

	public void AddDamage(GameObject target, float damage)
	{
		// Get yields 0 for an unknown target, so damage 5 then 3 on a new target stores 8 and
		// raises the total by 8.
		_damageByTarget[target] = Get(_damageByTarget, target) + damage;
		_totalDamage += damage;
	}

	public void AddHit(GameObject target, int hits)
	{
		int current;
		// When the target is absent, current stays 0 and the hits start a new entry.
		_hitsByTarget.TryGetValue(target, out current);
		_hitsByTarget[target] = current + hits;
	}

	public void AddDistance(GameObject target, float distance)
	{
		_distanceByTarget[target] = Get(_distanceByTarget, target) + distance;
	}

	public void AddTime(GameObject target, float time)
	{
		_timeByTarget[target] = Get(_timeByTarget, target) + time;
	}

	public int GetPingCount() { return _pingCount; }
	public void SetPingCount(int count) { _pingCount = count; }
	public int GetMaxPings() { return MaxPings; }
	public float GetPingLifetime() { return PingLifetime; }
	public Dictionary<GameObject, float> GetPingTimes() { return _pingTimes; }
	public Dictionary<GameObject, int> GetPingOwners() { return _pingOwners; }
	public void AddPingTime(GameObject ping, float time) { _pingTimes[ping] = time; }
	public void AddPingOwner(GameObject ping, int ownerId) { _pingOwners[ping] = ownerId; }
	public void RemovePingTime(GameObject ping) { _pingTimes.Remove(ping); }
	public void RemovePingOwner(GameObject ping) { _pingOwners.Remove(ping); }
	public float GetCooldownTime() { return _cooldownTime; }
	public void SetCooldownTime(float time) { _cooldownTime = time; }
	public float GetCooldownDuration() { return CooldownDuration; }
	public Dictionary<GameObject, float> GetMarkerObjects() { return _markerTimes; }
	/// <summary>
	/// Registering a marker again replaces its stored time.
	/// </summary>
	public void RegisterObject(GameObject marker, float time) { _markerTimes[marker] = time; }

	/// <summary>
	/// Missing keys read as 0 because TryGetValue sets the out value to its default.
	/// </summary>
	static float Get(Dictionary<GameObject, float> map, GameObject target)
	{
		float value;
		map.TryGetValue(target, out value);
		return value;
	}
}
