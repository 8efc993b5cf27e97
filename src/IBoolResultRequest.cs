using Svelto.ServiceLayer;

/// <summary>
/// Asks the chat server for the player's lobby state; the lobby reads a true answer as blocked
/// from queueing.
/// </summary>
internal interface IBoolResultRequest : IServiceRequest, IAnswerOnComplete<bool>
{
}
