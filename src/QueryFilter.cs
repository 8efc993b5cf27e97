/*
 * Query options: rank bounds and limit default to null, and the time limits default to maximum
 * values.
 */
using System;

internal sealed class QueryFilter
{
    public int? MinRank;
    public int? MaxRank;
    public int? Limit;
    public bool Descending;
    public TimeSpan Duration = TimeSpan.MaxValue;
    public DateTime Deadline = DateTime.MaxValue;
}
