using Svelto.ServiceLayer;

/// <summary>
/// The factory of the chat's service requests.
/// </summary>
internal interface ChatPreferences : IServiceRequestFactory
{
}
