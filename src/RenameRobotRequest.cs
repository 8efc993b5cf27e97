using Svelto.ServiceLayer;

/// <summary>
/// Renames the robot in a garage slot; answers with the name kept.
/// </summary>
interface RenameRobotRequest : IServiceRequest<NamedId>, IAnswerOnComplete<string>
{
}
