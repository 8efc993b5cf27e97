/*
 * Service request that answers with a SerializedSnapshot, plus a ClearCache call.
 */
using Svelto.ServiceLayer;

internal interface LoadLayoutRequest : IServiceRequest, IAnswerOnComplete<SerializedSnapshot>
{
    void ClearCache();
}
