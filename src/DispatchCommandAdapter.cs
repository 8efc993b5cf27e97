/*
 * A dispatchable command that takes player sync data as its message and, when executed, spawns a
 * remote machine from every field of that data.
 */
using Svelto.Command.Dispatcher;

internal sealed class DispatchCommandAdapter : RemoteMachineSpawner, IDispatchableCommandWithDependency
{
	/// <summary>
	/// Returns this same instance, so the dispatcher runs Execute on the object that now holds the
	/// stored data.
	/// </summary>
	public IDispatchableCommand Inject(object messageData)
	{
		this._syncData = (messageData as PlayerSyncData);
		return this;
	}

	public void Execute()
	{
		this.SpawnRemoteMachine(this._syncData.playerId, this._syncData.teamId, this._syncData.cubeStates, this._syncData.position, this._syncData.rotation, this._syncData.playerName, this._syncData.machineId, false);
	}

	private PlayerSyncData _syncData;
}
