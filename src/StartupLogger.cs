/// <summary>
/// Writes one fixed looked-up message to the console when preparing a suspension.
/// </summary>
internal sealed class StartupLogger : ModerationCommandBase
{
    public override void PrepareSuspension()
    {
        Utility.Console.Log(StringLookup.Lookup(1458736925));
    }
}
