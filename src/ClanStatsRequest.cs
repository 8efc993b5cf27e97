using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes the record of each player, keyed by player name.
/// </summary>
internal interface ClanStatsRequest : IServiceRequest<ReadOnlyDictionary<string, PlayerRecord>>
{
}
