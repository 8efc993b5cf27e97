using Svelto.ServiceLayer;

/// <summary>
/// Deals with all the player's pending clan invitations.
/// </summary>
internal interface IRoomAnswerHandler : IServiceRequest, IAnswerOnComplete
{
}
