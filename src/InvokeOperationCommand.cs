/*
 * When dispatched, calls OnKicked on the injected lobby. It holds no state of its own.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class InvokeOperationCommand : IDispatchableCommand, ICommand
{
	[Inject]
	internal PhotonLobby Operations { private get; set; }

	public void Execute()
	{
		Operations.OnKicked();
	}
}
