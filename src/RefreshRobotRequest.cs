using Svelto.ServiceLayer;

/// <summary>
/// Refreshes the robot that an id names.
/// </summary>
interface RefreshRobotRequest : IServiceRequest<uint>, IAnswerOnComplete
{
}
