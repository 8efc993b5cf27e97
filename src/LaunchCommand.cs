/*
 * Dispatchable command that forwards the four values of an injected PlayerStatsData2 to the
 * Configure method of an injected ProgressTimer.
 */
using Services;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class LaunchCommand : IDispatchableCommandWithDependency, IDispatchableCommand, Svelto.Command.ICommand
{
	public LaunchCommand() {}

	[Inject]
	internal ProgressTimer Launcher
	{
		private get
		{
			return launcher;
		}
		set
		{
			launcher = value;
		}
	}

	public IDispatchableCommand Inject(object o)
	{
		// Inject must run before Execute. An argument of any other type leaves statsData null, and
		// Execute would then dereference null.
		statsData = (o as PlayerStatsData2);
		return this;
	}

	public void Execute()
	{
		this.Launcher.Configure(this.statsData.FirstValue, this.statsData.SecondValue, this.statsData.ThirdValue, this.statsData.FourthValue);
	}

	private ProgressTimer launcher;
	private PlayerStatsData2 statsData;
}
