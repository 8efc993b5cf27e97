/*
 * Sends a surrender request over the network carrying an injected int and the elapsed seconds from
 * the injected timer, then asks the session timer to pause.
 */
using System.Diagnostics;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;

internal sealed class SurrenderCommand : IInjectableCommand<int>, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher _events;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ProgressTimer _session;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ElapsedTimer _playerIds;

	private int _value;

	[Inject]
	internal INetworkCommandDispatcher Events
	{
		private get
		{
			return _events;
		}
		set
		{
			_events = value;
		}
	}

	[Inject]
	internal ProgressTimer Session
	{
		private get
		{
			return _session;
		}
		set
		{
			_session = value;
		}
	}

	[Inject]
	internal ElapsedTimer PlayerIds
	{
		private get
		{
			return _playerIds;
		}
		set
		{
			_playerIds = value;
		}
	}

	/// <summary>
	/// Stores the value for Execute and returns this command so calls can be chained. Without this
	/// call, Execute sends 0.
	/// </summary>
	public ICommand Inject(int a)
	{
		_value = a;
		return this;
	}

	public void Execute()
	{
		TierWeightPayload a = new TierWeightPayload(_value, PlayerIds.GetElapsedSeconds());
		Events.DispatchCommandOne(NetworkEvent.SurrenderRequest, a);
		// The pause is requested after the request has been dispatched.
		Session.RequestPause();
	}
}
