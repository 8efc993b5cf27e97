using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Service request that answers with the colour table of the paint palette.
/// </summary>
internal interface ConfigService : IServiceRequest, IAnswerOnComplete<ColorTable>, ITask, IAbstractTask
{
}
