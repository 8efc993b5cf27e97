using Svelto.ServiceLayer;

/// <summary>
/// Answers with the ids of the player's previous battles.
/// </summary>
internal interface IPhotonRequest6 : IServiceRequest, IAnswerOnComplete<uint[]>
{
}
