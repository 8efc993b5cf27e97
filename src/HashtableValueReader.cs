/*
 * Reads one int from a Photon hashtable, under a looked-up key, at construction.
 */
using ExitGames.Client.Photon;

internal sealed class HashtableValueReader
{
	public int value;

	public HashtableValueReader(Hashtable properties)
	{
		value = (int)properties[StringLookup.Lookup(1458802999)];
	}
}
