/*
 * Reads five unsigned counters out of a Photon property table, each stored under its own looked-up
 * key.
 */
using System;
using ExitGames.Client.Photon;

internal sealed class CounterSet
{
    public uint FirstCount;

    public uint SecondCount;

    public uint ThirdCount;

    public uint FourthCount;

    public uint FifthCount;

    public CounterSet(Hashtable properties)
    {
        // Convert.ToUInt32 turns a null entry into 0, and throws OverflowException on a negative
        // or too-large value.
        this.FirstCount = Convert.ToUInt32(properties[StringLookup.Lookup(1458743817)]);
        this.SecondCount = Convert.ToUInt32(properties[StringLookup.Lookup(1458743933)]);
        this.ThirdCount = Convert.ToUInt32(properties[StringLookup.Lookup(1458743905)]);
        this.FourthCount = Convert.ToUInt32(properties[StringLookup.Lookup(1458743873)]);
        this.FifthCount = Convert.ToUInt32(properties[StringLookup.Lookup(1458744744)]);
    }
}
