/*
 * Command that notifies the injected WeaponsStartup that the framework wait completed, then starts
 * a mode switch on the injected WorldSwitchController with true.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.IoC;

internal sealed class ShowDialogCommand : ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeaponsStartup weaponsStartup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WorldSwitchController worldSwitchController;

	public ShowDialogCommand()
	{
	}

	[InjectAttribute]
	public WeaponsStartup Target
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

	[InjectAttribute]
	public WorldSwitchController Dialogue
	{
		private get
		{
			return this.worldSwitchController;
		}
		set
		{
			this.worldSwitchController = value;
		}
	}

	public void Execute()
	{
		// Both properties must be injected before Execute. The notification always runs before the
		// mode switch starts.
		this.Target.OnFrameworkWaitCompleted();
		this.Dialogue.StartModeSwitch(true);
	}
}
