using Svelto.Command.Dispatcher;

/// <summary>
/// Command that spawns a remote machine from the PlayerSyncData it is given.
/// </summary>
internal sealed class DispatchCommandAdapter : RemoteMachineSpawner, IDispatchableCommandWithDependency
{
	public IDispatchableCommand Inject(object messageData)
	{
		// A message of another type yields null, and Execute would then throw.
		this._syncData = (messageData as PlayerSyncData);
		return this;
	}

	public void Execute()
	{
		this.SpawnRemoteMachine(this._syncData.acsd, this._syncData.acse, this._syncData.acsc, this._syncData.position, this._syncData.acsg, this._syncData.acsh, this._syncData.acsi, false);
	}

	private PlayerSyncData _syncData;
}
