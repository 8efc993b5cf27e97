using Svelto.ServiceLayer;

/// <summary>
/// Sends a snapshot of the player's stats to the server.
/// </summary>
internal interface IJoinRequestPayload : IServiceRequest<PlayerStatsSnapshot>, IAnswerOnComplete
{
}
