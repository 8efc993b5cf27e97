using Svelto.ServiceLayer;

/// <summary>
/// Asks for the account's permission flags.
/// </summary>
interface ServiceRequest : IServiceRequest, IAnswerOnComplete<ClanFlags>
{
}
