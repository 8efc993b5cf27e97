using Svelto.ServiceLayer;

/// <summary>
/// Answers with the quitter info of the player.
/// </summary>
internal interface IOperationCode : IServiceRequest, IAnswerOnComplete<LobbyServiceLayer.QuitterInfo>
{
}
