/// <summary>
/// The lobby event of entering a battle.
/// </summary>
internal interface IRoomListHandler : IDataReceiver<SessionEvent>, IEventSource
{
}
