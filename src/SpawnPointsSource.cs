using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// The local server's command for a player's connection: it takes a spawn point of its type for
/// the player, in turn or at random, and sends it to that player as the point to spawn at.
/// </summary>
internal class SpawnPointsSource : IDispatchableCommandWithDependency
{
	[Inject]
	internal INetworkEventDispatcher networkEventManager { get; set; }

	[Inject]
	internal SpawnPointProvider SpawnPointProvider { private get; set; }

	private MessageBase message;

	public IDispatchableCommand Inject(object dependency)
	{
		message = dependency as MessageBase;
		return this;
	}

	public void Execute()
	{
		// A connection raised without a message is the local player's, whose id is 0xFF.
		int playerId = message != null ? message.WeaponIndex : 0x000000FF;
		SpawnPoints.SpawnPointsType type = GetSpawnPointsType();
		SpawningPoint point = GetIsRandomized() ? SpawnPointProvider.GetRandomSpawnPoint(type) : SpawnPointProvider.GetSpawnPoint(type);
		OnFreeRespawnPoint(playerId, new PositionSyncData(point.transform.position, point.transform.rotation, playerId));
		// The local player's (0xFF) game starts as it connects, its clock at 0, as a battle server's
		// does once the player has loaded.
		if (playerId == 0x000000FF)
		{
			networkEventManager.DispatchIntEvent(NetworkEvent.CurrentGameTime, playerId, new FloatSerializable(0f));
		}
	}

	public virtual bool GetIsRandomized()
	{
		return true;
	}

	public virtual SpawnPoints.SpawnPointsType GetSpawnPointsType()
	{
		return SpawnPoints.SpawnPointsType.Team0Start;
	}

	protected virtual void OnFreeRespawnPoint(int playerId, PositionSyncData data)
	{
		networkEventManager.DispatchIntEvent(NetworkEvent.FreeSpawnPoint, playerId, data);
	}
}
