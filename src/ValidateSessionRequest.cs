using Svelto.ServiceLayer;

/// <summary>
/// Uploads the save data of a slot so that the session checks it.
/// </summary>
interface ValidateSessionRequest : IServiceRequest<DataChunk>, IAnswerOnComplete, Svelto.Tasks.ITask
{
}
