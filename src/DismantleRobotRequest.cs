using Svelto.ServiceLayer;

/// <summary>
/// Dismantles the robot of the given garage slot.
/// </summary>
internal interface DismantleRobotRequest : IServiceRequest<uint>, IAnswerOnComplete
{
}
