using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Loads the player's stats.
/// </summary>
internal interface IPlayerStatsRequest2 : IServiceRequest, IAnswerOnComplete<PlayerStats>, ITask
{
}
