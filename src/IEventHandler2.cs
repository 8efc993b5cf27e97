/// <summary>
/// The event of the player being kicked from a custom game session.
/// </summary>
internal interface IEventHandler2 : IDataReceiver<KickedFromSessionData>, IEventSource
{
}
