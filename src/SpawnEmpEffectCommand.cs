using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Command for a machine stunned by an EMP elsewhere: the machine and its stun state from the
/// message go to the stun observers, whose engine marks the machine and plays the effect.
/// </summary>
internal sealed class SpawnEmpEffectCommand : IDispatchableCommandWithDependency
{
	[Inject]
	internal StunnedObservable StunDispatcher { private get; set; }

	private SyncState _state;

	public IDispatchableCommand Inject(object dependency)
	{
		_state = dependency as SyncState;
		return this;
	}

	public void Execute()
	{
		MachineStunnedData data = new MachineStunnedData(_state.Mode, _state.IsEnabled);
		StunDispatcher.Dispatch(ref data);
	}
}
