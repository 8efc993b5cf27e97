using Svelto.ServiceLayer;

/// <summary>
/// Resets the player's session on the server.
/// </summary>
internal interface ISessionResetRequest : IServiceRequest, IAnswerOnComplete
{
}
