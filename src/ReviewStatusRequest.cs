using Svelto.ServiceLayer;

/// <summary>
/// Loads the review status of the player's robot submission.
/// </summary>
interface ReviewStatusRequest : IServiceRequest, IAnswerOnComplete<ReviewStatusData>
{
}
