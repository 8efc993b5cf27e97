/// <summary>
/// Tells its observers when a player of the network blinks.
/// </summary>
internal sealed class CommandDispatcher : Svelto.Observer.Observable<Simulation.NetworkPlayerBlinkedData>
{
}
