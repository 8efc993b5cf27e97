using Svelto.ServiceLayer;

/// <summary>
/// A request that takes a acd; ServiceRelations binds it to bzn. Nothing in the client creates it.
/// </summary>
interface dgb : IServiceRequest<acd>
{
}
