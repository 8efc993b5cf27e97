using Svelto.ServiceLayer;

/// <summary>
/// Creates the party lobby, clearing the session of an earlier one.
/// </summary>
interface LobbyCreateRequest : IServiceRequest, IAnswerOnComplete
{
}
