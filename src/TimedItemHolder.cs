/*
 * Pairs a community item state with a timestamp. The item is fixed at construction because its
 * setter is private, while SetTimestamp can replace the timestamp later.
 */
using System;
using UnityEngine;

internal sealed class TimedItemHolder
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CommunityItemState item;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime timestamp;

    /// <summary>
    /// An omitted timestamp is default(DateTime), which is DateTime.MinValue.
    /// </summary>
    public TimedItemHolder(CommunityItemState item, DateTime timestamp = default(DateTime))
    {
        this.SetItem(item);
        this.SetTimestamp(timestamp);
    }

    public CommunityItemState GetItem()
    {
        return this.item;
    }

    private void SetItem(CommunityItemState item)
    {
        this.item = item;
    }

    public DateTime GetTimestamp()
    {
        return this.timestamp;
    }

    public void SetTimestamp(DateTime timestamp)
    {
        this.timestamp = timestamp;
    }
}
