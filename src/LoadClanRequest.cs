using Svelto.ServiceLayer;

/// <summary>
/// Loads the clan that a name names, for its invitations.
/// </summary>
interface LoadClanRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
