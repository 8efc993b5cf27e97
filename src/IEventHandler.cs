/// <summary>
/// The lobby event of an error joining the queue.
/// </summary>
internal interface IEventHandler : IDataReceiver<BattleJoinError>, IEventSource
{
}
