using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Loads the player's inventory.
/// </summary>
internal interface ItemLoadRequest : IServiceRequest, IAnswerOnComplete<PendingRequestData>, ITask
{
}
