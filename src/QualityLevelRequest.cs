using Svelto.ServiceLayer;

/// <summary>
/// Loads the quality level data at login.
/// </summary>
interface QualityLevelRequest : IServiceRequest, IAnswerOnComplete<QualityLevelSplitter>
{
}
