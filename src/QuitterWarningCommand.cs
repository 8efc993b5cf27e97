using Svelto.Command;

/// <summary>
/// Warns a player who left the last game that leaving games early leads to a block from the queue;
/// the lobby shows it in place of queueing.
/// </summary>
internal sealed class QuitterWarningCommand : ICommand
{
	public void Execute()
	{
		ErrorReporter.ShowError(new DialogOptions(StringTableBase<StringTable>.Instance.GetString("strQuitterWarningTitle"), StringTableBase<StringTable>.Instance.GetString("strQuitterWarningBody"), StringTableBase<StringTable>.Instance.GetString("strOK")), null, false);
	}
}
