using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Keeps the flag counts of the players of a session where the session's data is read.
/// </summary>
internal interface DataServiceBase : IServiceRequest<ReadOnlyDictionary<string, FlagCountMessage>>
{
}
