/*
 * Service request that takes a ToggleFlag and answers with an ItemResponse, plus a ClearCache
 * call.
 */
using Svelto.ServiceLayer;

internal interface ICompletable : IServiceRequest<ToggleFlag>, IAnswerOnComplete<ItemResponse>, IServiceRequest
{
    void ClearCache();
}
