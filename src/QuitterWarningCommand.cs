using Svelto.Command;

/// <summary>
/// Warns a player who left the last game that leaving games early leads to a block from the queue;
/// the lobby shows it in place of queueing.
/// </summary>
internal sealed class QuitterWarningCommand : ICommand
{
	public void Execute()
	{
		ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458716397)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458723261)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550))), null, false);
	}
}
