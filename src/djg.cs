using Svelto.ServiceLayer;

/// <summary>
/// A request without a dependency; ServiceRelations binds it to bnh. Nothing in the client creates it.
/// </summary>
interface djg : IServiceRequest
{
}
