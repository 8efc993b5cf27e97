/*
 * Asks the injected context to start a build; Context must be a SceneBuildStarter, or the cast
 * yields null and Execute throws.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DispatchedCommand2 : IDispatchableCommand, Svelto.Command.ICommand
{
	private ScoreTrackerBase context;

	[Inject]
	internal ScoreTrackerBase Context
	{
		private get { return context; }
		set { context = value; }
	}

	public void Execute()
	{
		(Context as SceneBuildStarter).RequestBuild();
	}
}
