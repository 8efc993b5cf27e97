/// <summary>
/// The social event of a clan member's experience changing.
/// </summary>
internal interface IEventHandler3 : IDataReceiver<NameIndexPair>, IEventSource
{
}
