using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's counters.
/// </summary>
interface LoadStatsRequest : IServiceRequest, IAnswerOnComplete<CounterSet>
{
}
