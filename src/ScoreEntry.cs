/*
 * Holds an immutable kill count, death count and alive flag. The parameterless constructor leaves
 * zero, zero and false.
 */
using Simulation;
using Svelto.ECS;
using UnityEngine;

internal sealed class ScoreEntry
{
	public ScoreEntry()
	{
	}

	public ScoreEntry(uint kills, uint deaths, bool isAlive)
	{
		this._kills = kills;
		this._deaths = deaths;
		this._isAlive = isAlive;
	}

	public uint GetKills()
	{
		return this._kills;
	}

	public uint GetDeaths()
	{
		return this._deaths;
	}

	public bool GetIsAlive()
	{
		return this._isAlive;
	}

	private uint _kills;

	private uint _deaths;

	private bool _isAlive;
}
