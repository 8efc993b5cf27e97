using Svelto.ServiceLayer;

/// <summary>
/// Answers with a flag that the server holds.
/// </summary>
internal interface IOperationMarker : IServiceRequest, IAnswerOnComplete<bool>
{
}
