/*
 * Snapshot record that can be rebuilt from a Photon Hashtable. Whole numbers in the table arrive
 * boxed as long, so each is unboxed as long before it is narrowed to int or uint. Byte fields
 * arrive as base64 strings, and array fields arrive as object arrays of longs.
 */
using System;
using ExitGames.Client.Photon;

internal sealed class SerializedSnapshot
{
    public int Tick;
    public int Turn;
    public uint[] Keys;
    public byte[] Signature;
    public byte[] Payload;
    public int Checksum;
    public uint[] Weights;
    public uint[] Masks;
    public uint Flags;
    public int[] Levels;
    public int Slot;
    public int Revision;

    public SerializedSnapshot()
    {
    }

    public SerializedSnapshot(Hashtable table)
    {
        Tick = (int)(long)table[StringLookup.Lookup(1458743444)];
        Turn = (int)(long)table[StringLookup.Lookup(1458743546)];
        Keys = ToUIntArray((object[])table[StringLookup.Lookup(1458743525)]);
        Signature = Convert.FromBase64String((string)table[StringLookup.Lookup(1458743502)]);
        Payload = Convert.FromBase64String((string)table[StringLookup.Lookup(1458743349)]);
        Checksum = (int)(long)table[StringLookup.Lookup(1458743320)];
        Weights = ToUIntArray((object[])table[StringLookup.Lookup(1458743310)]);
        Flags = (uint)(long)table[StringLookup.Lookup(1458743392)];
        Masks = ToUIntArray((object[])table[StringLookup.Lookup(1458743374)]);
        Levels = ToIntArray((object[])table[StringLookup.Lookup(1458744239)]);
        // Slot is the only field read with Convert.ToInt32, which accepts any boxed numeric type
        // rather than only long.
        Slot = Convert.ToInt32(table[StringLookup.Lookup(1458744193)]);
        Revision = (int)(long)table[StringLookup.Lookup(1458744307)];
    }

    /// <summary>
    /// Each element must be unboxed as long first, because casting a boxed long straight to uint
    /// throws InvalidCastException.
    /// </summary>
    private static uint[] ToUIntArray(object[] values)
    {
        uint[] result = new uint[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            result[i] = (uint)(long)values[i];
        }
        return result;
    }

    private static int[] ToIntArray(object[] values)
    {
        int[] result = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            result[i] = (int)(long)values[i];
        }
        return result;
    }
}
