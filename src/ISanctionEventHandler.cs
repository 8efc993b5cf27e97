/// <summary>
/// The chat event of a sanction against the player.
/// </summary>
internal interface ISanctionEventHandler : IDataReceiver<LogEntry>, IEventSource
{
}
