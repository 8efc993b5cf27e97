using Svelto.ServiceLayer;

/// <summary>
/// Disbands the named party.
/// </summary>
internal interface DisbandRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
