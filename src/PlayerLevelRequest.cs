using Svelto.ServiceLayer;

/// <summary>
/// Validates the player's level at login.
/// </summary>
interface PlayerLevelRequest : IServiceRequest, IAnswerOnComplete
{
}
