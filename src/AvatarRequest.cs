using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers with the player's avatar settings.
/// </summary>
internal interface AvatarRequest : IServiceRequest, IAnswerOnComplete<FlagCountMessage>, ITask, IAbstractTask
{
}
