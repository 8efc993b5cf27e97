/// <summary>
/// A listener of a server event that carries two values.
/// </summary>
internal interface IClanEventHandlerTyped<T1, T2>
{
}
