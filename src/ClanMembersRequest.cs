using SocialServiceLayer;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes the clan of each player, keyed by player name.
/// </summary>
internal interface ClanMembersRequest : IServiceRequest<ReadOnlyDictionary<string, ClanInfo>>
{
}
