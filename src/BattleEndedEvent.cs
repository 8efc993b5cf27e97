/// <summary>
/// Event of a friend whose avatar changed; its handler receives the friend's name and avatar
/// settings.
/// </summary>
internal interface BattleEndedEvent : IDataReceiver<BattleResultData>, IEventSource
{
}
