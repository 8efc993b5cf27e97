using Svelto.ServiceLayer;

/// <summary>
/// Tells the server that the player is ready, with the slot chosen; it answers when done.
/// </summary>
interface SessionRequest2 : IServiceRequest<uint>, IAnswerOnComplete
{
}
