using Svelto.ServiceLayer;

/// <summary>
/// Loads the robots that are promoted.
/// </summary>
interface RobotRequest : IServiceRequest, IAnswerOnComplete<PromotionResponse>
{
}
