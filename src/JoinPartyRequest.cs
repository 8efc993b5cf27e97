using Svelto.ServiceLayer;

/// <summary>
/// Joins the party that a code names.
/// </summary>
interface JoinPartyRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
