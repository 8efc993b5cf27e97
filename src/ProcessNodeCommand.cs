/*
 * Command that spawns a remote machine from a PlayerSpawnMessage. Inject stores the message and
 * returns the command, so Execute can be chained.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class ProcessNodeCommand : RemoteMachineSpawner, IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private PlayerSpawnMessage spawnMessage;

	public IDispatchableCommand Inject(object dependency)
	{
		// The as cast leaves spawnMessage null for any other dependency type, and Execute then
		// fails on the first field access.
		spawnMessage = dependency as PlayerSpawnMessage;
		return this;
	}

	public void Execute()
	{
		SpawnRemoteMachine(spawnMessage.playerId, spawnMessage.teamId, null, spawnMessage.position, spawnMessage.rotation, spawnMessage.name, spawnMessage.score, false);
	}
}
