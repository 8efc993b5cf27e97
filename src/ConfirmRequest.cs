using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with the room access of the player.
/// </summary>
internal interface ConfirmRequest : IServiceRequest, IAnswerOnComplete<RoomAccess>
{
}
