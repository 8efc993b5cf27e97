using Svelto.ServiceLayer;

/// <summary>
/// Loads the combat gains, before the menu scene.
/// </summary>
internal interface GetCombatGainsRequest : IServiceRequest, IAnswerOnComplete<TimedState>
{
}
