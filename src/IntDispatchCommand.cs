/*
 * Command that takes a ByteValueSerializer through Inject and, when executed, forwards its int
 * value to the injected DamageObserver.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class IntDispatchCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private ByteValueSerializer dispatchData;

	[Inject]
	public DamageObserver IntDispatcher { private get; set; }

	public IntDispatchCommand()
	{
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// The cast throws for any other type, and Inject must run before Execute.
		dispatchData = (ByteValueSerializer)dependency;
		return this;
	}

	public void Execute()
	{
		int data = dispatchData.value;
		IntDispatcher.Dispatch(ref data);
	}
}
