/// <summary>
/// A listener of a server event that carries a T; subscribers receive the T.
/// </summary>
internal interface IDataReceiver<T>
{
}
