using Svelto.ServiceLayer;

/// <summary>
/// Answers with the control settings of the current slot.
/// </summary>
internal interface IControlSettingsRequest : IServiceRequest, IAnswerOnComplete<ControlSettingsHolder>
{
}
