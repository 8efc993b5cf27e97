/*
 * Dictionary key pairing a text key with a channel, where keys differing only in letter case, such
 * as "Team" and "TEAM" on the same channel, count as equal.
 */
using System;

internal struct CaseInsensitiveKey
{
    public readonly string Key;
    public readonly ChannelType Region;

    public CaseInsensitiveKey(string key, ChannelType region)
    {
        Key = key.ToLower();
        Region = region;
    }

    public override int GetHashCode()
    {
        // Hash and Equals both ignore case ordinally, so keys that are equal always hash alike.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(Key) ^ Region.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is CaseInsensitiveKey))
        {
            return false;
        }

        CaseInsensitiveKey other = (CaseInsensitiveKey)obj;
        return Region == other.Region && Key.Equals(other.Key, StringComparison.OrdinalIgnoreCase);
    }
}
