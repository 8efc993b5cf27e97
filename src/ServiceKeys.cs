/// <summary>
/// Holds eight static string keys, each resolved once through StringLookup from a fixed number when
/// the type initializes, and readable from anywhere as public fields.
/// </summary>
static class ServiceKeys
{
    public static string FirstKey = StringLookup.Lookup(1458800033);
    public static string SecondKey = StringLookup.Lookup(1458800006);
    public static string ThirdKey = StringLookup.Lookup(1458800080);
    public static string FourthKey = StringLookup.Lookup(1458799913);
    public static string FifthKey = StringLookup.Lookup(1458799993);
    public static string SixthKey = StringLookup.Lookup(1458799975);
    public static string SeventhKey = StringLookup.Lookup(1458799947);
    public static string EighthKey = StringLookup.Lookup(1458799796);
}
