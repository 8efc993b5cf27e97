/// <summary>
/// Raised with the result when a brawl's unlock has completed.
/// </summary>
internal interface UnlockCompletedSignal : IDataReceiver<bool>, IEventSource
{
}
