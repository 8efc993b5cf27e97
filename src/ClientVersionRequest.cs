using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with a buff descriptor.
/// </summary>
internal interface ClientVersionRequest : IServiceRequest, IAnswerOnComplete<BuffDescriptor>
{
}
