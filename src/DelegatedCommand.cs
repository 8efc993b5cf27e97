/*
 * Command whose Execute tells the injected WeaponsStartup that the framework wait has completed.
 * The WeaponsStartup must be injected before Execute runs.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DelegatedCommand : IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeaponsStartup weaponsStartup;

	public DelegatedCommand()
	{
	}

	[InjectAttribute]
	internal WeaponsStartup Target
	{
		private get
		{
			return this.weaponsStartup;
		}
		set
		{
			this.weaponsStartup = value;
		}
	}

	public void Execute()
	{
		this.Target.OnFrameworkWaitCompleted();
	}
}
