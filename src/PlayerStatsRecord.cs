/*
 * Holds one player's standing and statistics for a match; placement is -1 until set, and the
 * per-stat value and flag maps start empty.
 */
using System.Collections.Generic;

internal sealed class PlayerStatsRecord
{
	public int Placement = -1;

	public string PlayerName;

	public int TeamIndex;

	public bool IsReady;

	public bool IsBot;

	public Dictionary<InGameStatId, uint> StatValues = new Dictionary<InGameStatId, uint>();

	public Dictionary<InGameStatId, bool> StatFlags = new Dictionary<InGameStatId, bool>();
}
