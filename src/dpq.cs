using Svelto.ServiceLayer;

/// <summary>
/// A request without a dependency; ServiceRelations binds it to dml. Nothing in the client creates it.
/// </summary>
interface dpq : IServiceRequest
{
}
