/// <summary>
/// Pairs a stat id with two ints, an amount and a count.
/// </summary>
struct InGameStatsData
{
    public int Amount;
    public InGameStatId Stat;
    public int Count;
}
