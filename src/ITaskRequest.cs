using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Saves a robot and answers with its garage slot.
/// </summary>
internal interface ITaskRequest : IServiceRequest<ItemData>, IAnswerOnComplete<SlotItem>, ITask
{
}
