/*
 * Reads a player profile from a binary stream, once, in the constructor, then exposes it through
 * getters; every setter is private. Fields are read in a fixed order that must match the writer
 * exactly, because BinaryReader has no field markers and one misplaced value shifts every later
 * one. Two time fields arrive as tick offsets and become absolute UTC times relative to the moment
 * of reading. A counted run of key/value pairs fills the stats dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PlayerProfileData
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int id;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string name;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string region;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string platform;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private double rating;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private double power;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int level;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime expiresAt;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isActive;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string token;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime lastSeen;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private uint flags;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int wins;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int losses;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isVerified;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string tag;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] payload;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Dictionary<uint, uint> stats;

    public PlayerProfileData(BinaryReader reader)
    {
        SetId(reader.ReadInt32());
        // ReadString expects the length-prefixed form that BinaryWriter.Write(string) produces.
        SetName(reader.ReadString());
        SetRegion(reader.ReadString());
        SetPlatform(reader.ReadString());
        SetRating(reader.ReadDouble());
        SetPower(reader.ReadDouble());
        SetLevel(reader.ReadInt32());

        // The stored value is a duration in 100-nanosecond ticks, not a date. For example,
        // 36,000,000,000 ticks is one hour, so the expiry lands one hour after the read. Negative
        // ticks give a time in the past.
        var expiresIn = new TimeSpan(reader.ReadInt64());
        SetExpiresAt(DateTime.UtcNow + expiresIn);

        SetIsActive(reader.ReadBoolean());
        SetToken(reader.ReadString());

        var lastSeenOffset = new TimeSpan(reader.ReadInt64());
        // Uses the same offset-from-now conversion, so a past time needs negative ticks, for
        // example -6,000,000,000 for ten minutes ago.
        SetLastSeen(DateTime.UtcNow + lastSeenOffset);

        // Read as a signed value and cast, which keeps the bit pattern: in the default unchecked
        // context, -1 becomes 4294967295.
        SetFlags((uint)reader.ReadInt32());
        SetWins(reader.ReadInt32());
        SetLosses(reader.ReadInt32());
        SetIsVerified(reader.ReadBoolean());
        SetTag(reader.ReadString());
        // The dictionary is created before the count is read, so a count of zero or less leaves it
        // empty.
        SetStats(new Dictionary<uint, uint>());

        int statCount = reader.ReadInt32();

        for (int i = 0; i < statCount; i++)
        {
            // Each pair is two UInt32 values, with the key first.
            uint key = reader.ReadUInt32();
            uint value = reader.ReadUInt32();

            // Dictionary.Add throws ArgumentException on a repeated key, which aborts the whole
            // constructor.
            GetStats().Add(key, value);
        }
    }

    private void SetId(int value)
    {
        id = value;
    }

    public int GetId()
    {
        return id;
    }

    private void SetName(string value)
    {
        name = value;
    }

    public string GetName()
    {
        return name;
    }

    private void SetRegion(string value)
    {
        region = value;
    }

    public string GetRegion()
    {
        return region;
    }

    private void SetPlatform(string value)
    {
        platform = value;
    }

    public string GetPlatform()
    {
        return platform;
    }

    private void SetRating(double value)
    {
        rating = value;
    }

    public double GetRating()
    {
        return rating;
    }

    private void SetPower(double value)
    {
        power = value;
    }

    public double GetPower()
    {
        return power;
    }

    private void SetLevel(int value)
    {
        level = value;
    }

    public int GetLevel()
    {
        return level;
    }

    private void SetExpiresAt(DateTime value)
    {
        expiresAt = value;
    }

    public DateTime GetExpiresAt()
    {
        return expiresAt;
    }

    private void SetIsActive(bool value)
    {
        isActive = value;
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    private void SetToken(string value)
    {
        token = value;
    }

    public string GetToken()
    {
        return token;
    }

    private void SetLastSeen(DateTime value)
    {
        lastSeen = value;
    }

    public DateTime GetLastSeen()
    {
        return lastSeen;
    }

    private void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    private void SetWins(int value)
    {
        wins = value;
    }

    public int GetWins()
    {
        return wins;
    }

    private void SetLosses(int value)
    {
        losses = value;
    }

    public int GetLosses()
    {
        return losses;
    }

    private void SetIsVerified(bool value)
    {
        isVerified = value;
    }

    public bool GetIsVerified()
    {
        return isVerified;
    }

    private void SetTag(string value)
    {
        tag = value;
    }

    public string GetTag()
    {
        return tag;
    }

    private void SetPayload(byte[] value)
    {
        payload = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    private void SetStats(Dictionary<uint, uint> value)
    {
        stats = value;
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers can change the profile's stats.
    /// </summary>
    public Dictionary<uint, uint> GetStats()
    {
        return stats;
    }
}
