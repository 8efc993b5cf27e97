/// <summary>
/// A presenter that answers its view's buttons by running commands.
/// </summary>
internal interface IUseCommandDispatcher
{
}
