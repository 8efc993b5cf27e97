using Svelto.ServiceLayer;

/// <summary>
/// Moves the player to another slot of the custom game session.
/// </summary>
internal interface IRequestSource : IServiceRequest<LookupEntry>, IAnswerOnComplete<RoomResponse>
{
}
