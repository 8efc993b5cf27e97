using Svelto.ServiceLayer;

/// <summary>
/// A request without a dependency; ServiceRelations binds it to bvc. Nothing in the client creates it.
/// </summary>
interface zt : IServiceRequest
{
}
