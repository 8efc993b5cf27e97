using Svelto.ServiceLayer;

/// <summary>
/// Unlocks what the finished tutorial gives.
/// </summary>
interface UnlockRequest : IServiceRequest, IAnswerOnComplete<bool>
{
}
