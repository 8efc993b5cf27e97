/// <summary>
/// A listener of a server event that carries no data.
/// </summary>
internal interface IEventCodeProvider
{
}
