/// <summary>
/// The lobby event of an error while in the queue.
/// </summary>
internal interface ILobbyEventHandler : IDataReceiver<BattleJoinError>, IEventSource
{
}
