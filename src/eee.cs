using Svelto.ServiceLayer;

/// <summary>
/// A request that takes a EntryDictionaryHolder; ServiceRelations binds it to cnq. Nothing in the client creates it.
/// </summary>
interface eee : IServiceRequest<EntryDictionaryHolder>
{
}
