using Svelto.ServiceLayer;

/// <summary>
/// Selects the robot of a garage slot.
/// </summary>
interface RobotRequest2 : IServiceRequest<int>, IAnswerOnComplete
{
}
