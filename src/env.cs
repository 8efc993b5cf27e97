using Svelto.ServiceLayer;

/// <summary>
/// Answers with a string that the server holds.
/// </summary>
internal interface env : IServiceRequest, IAnswerOnComplete<string>
{
}
