/// <summary>
/// The handler that the ActionWrapper node carries for a vehicle; nothing in the client calls it.
/// </summary>
internal interface ActionHandler
{
}
