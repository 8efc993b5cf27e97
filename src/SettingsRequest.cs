using Svelto.ServiceLayer;

/// <summary>
/// Asks for the two account flags.
/// </summary>
interface SettingsRequest : IServiceRequest, IAnswerOnComplete<FlagPair>
{
}
