using Svelto.ServiceLayer;

/// <summary>
/// Answers with the map's start value.
/// </summary>
internal interface ILoadMapStartRequest : IServiceRequest, IAnswerOnComplete<string>
{
}
