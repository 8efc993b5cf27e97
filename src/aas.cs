using Svelto.ServiceLayer;

/// <summary>
/// A request that takes a ImageCatalog; ServiceRelations binds it to dai. Nothing in the client creates it.
/// </summary>
interface aas : IServiceRequest<ImageCatalog>
{
}
