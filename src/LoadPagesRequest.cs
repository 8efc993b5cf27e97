using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the pages of the player's unlockable items, by id.
/// </summary>
interface LoadPagesRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<uint, PageInfo>>
{
}
