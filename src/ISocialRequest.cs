using Svelto.ServiceLayer;

/// <summary>
/// Sends a social operation of the player to the server.
/// </summary>
internal interface ISocialRequest : IServiceRequest, IAnswerOnComplete
{
}
