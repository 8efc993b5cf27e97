using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Downloads the taunts data; the answer is cached until ClearCache.
/// </summary>
internal interface ICompletable2 : IServiceRequest, IAnswerOnComplete<TauntsDeserialisedData>, ITask
{
	void ClearCache();
}
