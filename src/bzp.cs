using Svelto.ServiceLayer;

/// <summary>
/// A request that takes a TextureLookup; ServiceRelations binds it to axu. Nothing in the client creates it.
/// </summary>
interface bzp : IServiceRequest<TextureLookup>
{
}
