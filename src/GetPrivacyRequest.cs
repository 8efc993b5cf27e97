using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's privacy settings.
/// </summary>
internal interface GetPrivacyRequest : IServiceRequest, IAnswerOnComplete<Dictionary<string, object>>
{
}
