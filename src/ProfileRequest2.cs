using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's loadout settings.
/// </summary>
interface ProfileRequest2 : IServiceRequest, IAnswerOnComplete<LoadoutSettings>
{
}
