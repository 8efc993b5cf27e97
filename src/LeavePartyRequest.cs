using Svelto.ServiceLayer;

/// <summary>
/// Leaves the player's party.
/// </summary>
interface LeavePartyRequest : IServiceRequest, IAnswerOnComplete
{
}
