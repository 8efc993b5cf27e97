using Svelto.ServiceLayer;

/// <summary>
/// Sends the player's status in the lobby (online or queued) under the player's name.
/// </summary>
internal interface SetPlayerStatusRequest : IServiceRequest<NamedValue>, IAnswerOnComplete
{
}
