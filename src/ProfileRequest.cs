using Svelto.ServiceLayer;

/// <summary>
/// Loads the profile of the account that an id names.
/// </summary>
interface ProfileRequest : IServiceRequest<string>, IAnswerOnComplete<SteamProfile>
{
}
