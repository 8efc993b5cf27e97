/*
 * Command that forwards the ShotData given to Inject to the network dispatcher as a FireMiss
 * event, so Inject must come before Execute.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;

internal sealed class FireMissCommand : IInjectableCommand<ShotData>, Svelto.Command.ICommand
{
	private INetworkCommandDispatcher _events;

	private ShotData _shotData;

	[Inject]
	public INetworkCommandDispatcher Events
	{
		private get
		{
			return this._events;
		}
		set
		{
			this._events = value;
		}
	}

	public Svelto.Command.ICommand Inject(ShotData shotData)
	{
		this._shotData = shotData;
		// Returns itself so injection and execution can be chained.
		return this;
	}

	public void Execute()
	{
		this.Events.DispatchCommandTwo(NetworkEvent.FireMiss, this._shotData);
	}
}
