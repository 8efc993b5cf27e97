using Svelto.ServiceLayer;

/// <summary>
/// A request that takes a EntityId; ServiceRelations binds it to di. Nothing in the client creates it.
/// </summary>
interface wt : IServiceRequest<EntityId>
{
}
