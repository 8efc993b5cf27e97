using Svelto.ServiceLayer;

/// <summary>
/// Answers with the battle's player ids.
/// </summary>
internal interface BattleIdsServiceRequest : IServiceRequest, IAnswerOnComplete<uint[]>
{
}
