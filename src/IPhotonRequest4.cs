using Svelto.ServiceLayer;

/// <summary>
/// Leaves the chat channel that a name and type give.
/// </summary>
internal interface IPhotonRequest4 : IServiceRequest<ResourceEntry2>, IAnswerOnComplete
{
}
