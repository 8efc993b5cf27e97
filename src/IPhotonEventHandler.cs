/// <summary>
/// The event of an error spawning the player's robot.
/// </summary>
internal interface IPhotonEventHandler : IDataReceiver<string>, IEventSource
{
}
