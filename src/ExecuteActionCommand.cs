/*
 * A command that calls OnNetworkDisconnect on the injected NetworkCommandBinder; the binder must
 * be injected before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ExecuteActionCommand : ICommand
{
	private NetworkCommandBinder actionRunner;

	[Inject]
	internal NetworkCommandBinder ActionRunner
	{
		private get
		{
			return actionRunner;
		}
		set
		{
			actionRunner = value;
		}
	}

	public void Execute()
	{
		ActionRunner.OnNetworkDisconnect();
	}
}
