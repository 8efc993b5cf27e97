using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the asset bytes of the injected user and version.
/// </summary>
internal interface AuthenticatedRequest : IServiceRequest<AssetVersion>, IAnswerOnComplete<byte[]>, ITask, IServiceRequest, IAbstractTask
{
}
