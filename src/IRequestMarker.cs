using Svelto.ServiceLayer;

/// <summary>
/// Answers with a list of names that the server holds.
/// </summary>
internal interface IRequestMarker : IServiceRequest, IAnswerOnComplete<string[]>
{
}
