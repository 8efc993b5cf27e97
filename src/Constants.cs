/// <summary>
/// The string table keys of the account panel, each its own name, and the formats that it fills:
/// an amount of time as the number and then its unit.
/// </summary>
internal static class Constants
{
    public const string StandardAccount = nameof(StandardAccount);
    public const string PremiumMembership = nameof(PremiumMembership);
    public const string PremiumLifeTimeEnjoy = nameof(PremiumLifeTimeEnjoy);
    public const string Days = nameof(Days);
    public const string Hours = nameof(Hours);
    public const string Minutes = nameof(Minutes);

    public const string TimeMeasurementFormat = "{0} {1}";
    public const string GetPremium = "{0}";
}
