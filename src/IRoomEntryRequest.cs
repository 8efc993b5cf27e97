using Svelto.ServiceLayer;

/// <summary>
/// Enters the chat room that it is given.
/// </summary>
internal interface IRoomEntryRequest : IServiceRequest<RoomInfoData>, IAnswerOnComplete
{
}
