using Svelto.ServiceLayer;

/// <summary>
/// Asks the server to validate the session before the world loads.
/// </summary>
interface WorldRequest : IServiceRequest, IAnswerOnComplete<ValidationResult>, Svelto.Tasks.ITask
{
}
