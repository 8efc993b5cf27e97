using Svelto.ServiceLayer;

/// <summary>
/// Saves the player's control settings.
/// </summary>
internal interface IOperationRequest3 : IServiceRequest<ControlProfile>, IAnswerOnComplete<ControlSettings>
{
}
