using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Answers with the flag counts already loaded into the cube data store.
/// </summary>
internal interface ICachedDataRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, FlagCountMessage>>
{
}
