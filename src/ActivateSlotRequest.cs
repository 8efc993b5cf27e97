using Svelto.ServiceLayer;

/// <summary>
/// Gives the garage slot with the injected id a fresh machine model.
/// </summary>
internal interface ActivateSlotRequest : IServiceRequest<uint>, IServiceRequest
{
}
