using Svelto.ServiceLayer;

/// <summary>
/// Answers with the session info of the player.
/// </summary>
internal interface ILoadSessionInfoRequest : IServiceRequest, IAnswerOnComplete<SessionInfo>
{
}
