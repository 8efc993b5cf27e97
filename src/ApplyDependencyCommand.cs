/*
 * Dispatchable command: Inject stores an entity state and returns the same command, and Execute
 * then passes that state to the injected input router's RouteInputs.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class ApplyDependencyCommand : IDispatchableCommandWithDependency
{
	#region fields
	[Inject]
	public MachineInputRouter CommandService
	{ private get { return _commandService; }  set { _commandService = value; } }

	MachineInputRouter _commandService;
	EntityStateSerializer _entityState;
	#endregion fields
	
	public IDispatchableCommand Inject(object data)
	{
		// The 'as' cast leaves the field null instead of throwing when data is not an
		// EntityStateSerializer.
		_entityState = data as EntityStateSerializer;
		return this;
	}

    public void Execute()
    {
        CommandService.RouteInputs(_entityState);
    }
}
