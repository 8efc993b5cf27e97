using Svelto.ServiceLayer;

/// <summary>
/// Saves the player's privacy settings.
/// </summary>
interface SetPrivacyRequest : IServiceRequest<System.Collections.Generic.Dictionary<string, object>>, IAnswerOnComplete
{
}
