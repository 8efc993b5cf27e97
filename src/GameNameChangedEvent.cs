/// <summary>
/// The event of the custom game's name changing.
/// </summary>
internal interface GameNameChangedEvent : IDataReceiver<string>
{
}
