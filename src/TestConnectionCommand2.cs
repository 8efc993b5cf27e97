using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Sends the given number of test packets to the game server. Each one that comes back raises
/// TestConnection, which the connection watchdog counts as a retry.
/// </summary>
internal sealed class TestConnectionCommand2 : IInjectableCommand<int>, ICommand
{
	private int _count;

	[Inject]
	internal INetworkCommandDispatcher Events { private get; set; }

	public ICommand Inject(int count)
	{
		_count = count;
		return this;
	}

	public void Execute()
	{
		for (int i = 0; i < _count; i++)
		{
			Events.DispatchCommandOne(NetworkEvent.TestConnection, new PlayerSpawnMessage(i, 0, Vector3.zero, Quaternion.identity, string.Empty, 0, Vector3.zero));
		}
	}
}
