using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Leaves build mode for the garage: the pause menu runs it for its quit button in build mode, as
/// its twin, PauseMenuController2, leaves with ProcessCommand.
/// </summary>
internal sealed class QuitBuildModeCommand : ICommand
{
	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	public void Execute()
	{
		CommandFactory.Build<ProcessCommand>().Inject(new MatchOptions(StringLookup.Lookup(1458763058), false)).Execute();
	}
}
