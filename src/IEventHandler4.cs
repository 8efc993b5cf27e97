/// <summary>
/// The lobby event of an error joining a battle.
/// </summary>
internal interface IEventHandler4 : IDataReceiver<BattleJoinError>, IEventSource
{
}
