using Svelto.ServiceLayer;

/// <summary>
/// Loads the clan that a name names, for its invitations; a task that the invitations wait on.
/// </summary>
interface LoadClanRequest : IServiceRequest<string>, IAnswerOnComplete, Svelto.Tasks.ITask
{
}
