/// <summary>
/// The lobby event of a battle being found.
/// </summary>
internal interface IBattleFoundHandler : IEventCodeProvider, IEventSource
{
}
