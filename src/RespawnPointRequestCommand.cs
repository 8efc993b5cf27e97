using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// The local server's command for a player's request for a respawn point: it raises the respawn
/// observable, whose engine picks the point and sends it back to the player.
/// </summary>
internal sealed class RespawnPointRequestCommand : IDispatchableCommandWithDependency
{
	[Inject]
	internal RespawnObservable RespawnRequests { private get; set; }

	public IDispatchableCommand Inject(object dependency)
	{
		return this;
	}

	public void Execute()
	{
		RespawnRequests.Dispatch();
	}
}
