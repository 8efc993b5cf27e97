using Svelto.ServiceLayer;

/// <summary>
/// Tells the server where the player now is: ready, queuing or in a battle.
/// </summary>
interface SetGroupStateRequest : IServiceRequest<GroupState>, IAnswerOnComplete
{
}
