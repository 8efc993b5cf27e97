using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with the rarity of each cube type, keyed by its id.
/// </summary>
internal interface CubeRaritiesRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<uint, CubeRarityData>>
{
}
