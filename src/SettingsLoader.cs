using Svelto.ServiceLayer;

/// <summary>
/// Sends the match's settings to the server.
/// </summary>
interface SettingsLoader : IServiceRequest<FlagPair>, IAnswerOnComplete
{
}
