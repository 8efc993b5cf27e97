/*
 * Turns an injected SerializedCameraState into a NetworkPlayerBlinkedData message and dispatches
 * it. Inject must run before Execute, and a dependency of another type leaves state null, so
 * Execute would then throw.
 */
using Simulation;
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class PlayerBlinkedCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CommandDispatcher dispatcher;

	private SerializedCameraState state;

	/// <summary>
	/// One message instance is reused, overwritten on every Execute and passed by reference.
	/// </summary>
	private NetworkPlayerBlinkedData blinkedData = new NetworkPlayerBlinkedData(false, 0);

	public PlayerBlinkedCommand()
	{
	}

	[Inject]
	internal CommandDispatcher Dispatcher
	{
		private get
		{
			return dispatcher;
		}

		set
		{
			dispatcher = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		state = dependency as SerializedCameraState;
		return this;
	}

	public void Execute()
	{
		blinkedData.SetValues(state.IsLocked, state.Mode);
		Dispatcher.Dispatch(ref blinkedData);
	}
}
