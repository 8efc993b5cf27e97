using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Answers with the timing data of the game client settings.
/// </summary>
internal interface BalanceRequest : IServiceRequest, IAnswerOnComplete<TimingData>, ITask, IAbstractTask
{
}
