using Svelto.ServiceLayer;

/// <summary>
/// Resets the services' state.
/// </summary>
interface ServiceRequestBase4 : IServiceRequest
{
}
