/*
 * Dispatchable command that receives a ByteValueSerializer and, on Execute, removes the entity
 * with that value from the injected EntityMap unless TargetLockTracker reports it as a local
 * player target.
 */
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class CheckTargetCommand : IDispatchableCommandWithDependency
{
    ByteValueSerializer _data;

    [Inject]
    public INetworkCommandDispatcher Store { private get; set; }

    [Inject]
    public TargetLockTracker Selector { private get; set; }

    [Inject]
    public EntityMap Acquirer { get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        _data = dependency as ByteValueSerializer;
        return this;
    }

    public void Execute()
    {
        // The same byte value serves as both the player target id and the entity key.
        if (!Selector.IsLocalTarget(TargetType.Player, _data.value))
        {
            Acquirer.RemoveEntity(_data.value);
        }
    }
}
