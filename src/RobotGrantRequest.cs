using Svelto.ServiceLayer;

/// <summary>
/// Grants the robot shop item that an id names.
/// </summary>
interface RobotGrantRequest : IServiceRequest<int>, IAnswerOnComplete
{
}
