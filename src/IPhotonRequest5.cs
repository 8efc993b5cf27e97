using Svelto.ServiceLayer;

/// <summary>
/// Answers with a flag that the server holds for the player.
/// </summary>
internal interface IPhotonRequest5 : IServiceRequest, IAnswerOnComplete<bool>
{
}
