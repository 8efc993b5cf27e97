using Svelto.DataStructures;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the records of the players in the battle, by name.
/// </summary>
interface PlayerListRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<string, PlayerRecord>>
{
}
