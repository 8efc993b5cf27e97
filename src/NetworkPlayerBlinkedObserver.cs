/// <summary>
/// Observer for network player blink data, constructed over a command dispatcher.
/// </summary>
internal sealed class NetworkPlayerBlinkedObserver : Svelto.Observer.IntraNamespace.Observer<Simulation.NetworkPlayerBlinkedData>
{
	public NetworkPlayerBlinkedObserver(CommandDispatcher dispatcher) : base(dispatcher)
	{
	}
}
