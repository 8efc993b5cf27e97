using Svelto.ServiceLayer;

/// <summary>
/// A request without a dependency; ServiceRelations binds it to axg. Nothing in the client creates it.
/// </summary>
interface amv : IServiceRequest
{
}
