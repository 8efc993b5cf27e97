/*
 * Per-instance state for the protect-teammate bonus, reachable only through
 * IProtectTeamMateBonusComponent because every member is implemented explicitly. The timestamp
 * starts at construction time in UTC, and the attacked player id starts at 0.
 */
using Simulation.SinglePlayer;

using System;

using System.Collections.Generic;

internal sealed class ProtectTeamMateBonusState : IProtectTeamMateBonusComponent
{
	private int                         _attackedPlayerId;
	private DateTime                    _timestamp;
	/// <summary>
	/// Created once per instance. The property exposes no setter, yet callers can still add and
	/// remove entries in the returned dictionary.
	/// </summary>
	private Dictionary<int, Dictionary<uint, uint>> _cachedCubes = new Dictionary<int, Dictionary<uint, uint>>();

	public ProtectTeamMateBonusState()
	{
		_timestamp = DateTime.UtcNow;
	}

	int IProtectTeamMateBonusComponent.attackedPlayerId
	{
		get { return _attackedPlayerId; }
		set { _attackedPlayerId = value; }
	}

	DateTime IProtectTeamMateBonusComponent.timestamp
	{
		get { return _timestamp; }
		set { _timestamp = value; }
	}

	Dictionary<int, Dictionary<uint, uint>> IProtectTeamMateBonusComponent.cachedcubes
	{
		get { return _cachedCubes; }
	}
}
