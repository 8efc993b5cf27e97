/*
 * Reads four unsigned counters from Photon properties under looked-up keys. Convert.ToUInt32 turns
 * a null value into 0 and throws on values that are negative or too large.
 */
using ExitGames.Client.Photon;
using System;

sealed class ScoreSnapshot
{
	public ScoreSnapshot(Hashtable photonProperties)
	{
		this.primary = Convert.ToUInt32(photonProperties[StringLookup.Lookup(1458751116)]);
		this.secondary = Convert.ToUInt32(photonProperties[StringLookup.Lookup(1458751201)]);
		this.tertiary = Convert.ToUInt32(photonProperties[StringLookup.Lookup(1458751182)]);
		this.quaternary = Convert.ToUInt32(photonProperties[StringLookup.Lookup(1458751011)]);
	}

	public uint primary;

	public uint secondary;

	public uint tertiary;

	public uint quaternary;
}
