/// <summary>
/// A listener of a web services event that carries a T.
/// </summary>
internal interface IAnswerHandler<T>
{
}
