using Svelto.ServiceLayer;

/// <summary>
/// Flushes the inventory of an opened crate.
/// </summary>
internal interface FlushCrateService : IServiceRequest<ResourceKey>, IAnswerOnComplete<bool>
{
}
