using Svelto.ServiceLayer;

/// <summary>
/// Asks the account's status before login goes on.
/// </summary>
interface VersionCheckRequest : IServiceRequest, IAnswerOnComplete<FlaggedMessage>
{
}
