using Svelto.ServiceLayer;

/// <summary>
/// Answers with the server's time.
/// </summary>
internal interface IServerRequest : IServiceRequest, IAnswerOnComplete<System.DateTime>
{
}
