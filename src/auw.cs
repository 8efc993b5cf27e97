using Svelto.ServiceLayer;

/// <summary>
/// Answers with the map's start value.
/// </summary>
internal interface auw : IServiceRequest, IAnswerOnComplete<string>
{
}
