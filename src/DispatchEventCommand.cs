/*
 * Command that stores the TransformSnapshot given to Inject and, on Execute, passes it by
 * reference to the injected StateObservable's Dispatch.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DispatchEventCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StateObservable stateObservable;

	private TransformSnapshot snapshot;

	public DispatchEventCommand()
	{
	}

	[InjectAttribute]
	private StateObservable Observable
	{
		get
		{
			return this.stateObservable;
		}
		set
		{
			this.stateObservable = value;
		}
	}

	public void Execute()
	{
		this.Observable.Dispatch(ref this.snapshot);
	}

	public IDispatchableCommand Inject(object athlete)
	{
		// The direct cast throws InvalidCastException if the packet is some other type. Inject
		// must come before Execute.
		this.snapshot = (TransformSnapshot)athlete;
		return this;
	}
}
