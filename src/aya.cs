using Svelto.ServiceLayer;

/// <summary>
/// Switches the player to the tutorial robot.
/// </summary>
internal interface aya : IServiceRequest, IAnswerOnComplete
{
}
