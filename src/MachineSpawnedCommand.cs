using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Run when the local machine has spawned: hands its spawn message on to the game server, so that
/// the server registers the new machine with the other players.
/// </summary>
internal sealed class MachineSpawnedCommand : IDispatchableCommandWithDependency
{
	[Inject]
	public INetworkCommandDispatcher NetworkSender { private get; set; }

	private PlayerSpawnMessage _spawnMessage;

	public IDispatchableCommand Inject(object dependency)
	{
		_spawnMessage = dependency as PlayerSpawnMessage;
		return this;
	}

	public void Execute()
	{
		NetworkSender.DispatchCommandOne(NetworkEvent.RegisterNewMachine, _spawnMessage);
	}
}
