/*
 * A dispatchable command that spawns a remote machine from an injected PlayerSpawnMessage. Inject
 * must run before Execute.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class FireWeaponCommand : RemoteMachineSpawner, IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    public IDispatchableCommand Inject(object dependency)
    {
        // The `as` cast gives null for any other object type. Execute would then throw while
        // reading spawnMessage.
        this.spawnMessage = (dependency as PlayerSpawnMessage);
        return this;
    }

    public void Execute()
    {
        this.SpawnRemoteMachine(this.spawnMessage.playerId, this.spawnMessage.teamId, null, this.spawnMessage.position, this.spawnMessage.rotation, this.spawnMessage.name, this.spawnMessage.score, true);
    }

    private PlayerSpawnMessage spawnMessage;
}
