using Svelto.ServiceLayer;

/// <summary>
/// Gives the bots their season experience, by name.
/// </summary>
interface SeasonXpRequest : IServiceRequest<StringIntMap>, IAnswerOnComplete, Svelto.Tasks.ITask
{
}
