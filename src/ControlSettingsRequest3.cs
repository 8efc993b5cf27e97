using Svelto.ServiceLayer;

/// <summary>
/// Service request that answers with the control settings of the player.
/// </summary>
internal interface ControlSettingsRequest3 : IServiceRequest, IAnswerOnComplete<ControlSettings>
{
}
