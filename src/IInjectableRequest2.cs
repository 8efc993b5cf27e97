using Svelto.ServiceLayer;

/// <summary>
/// Sends the party roster to the lobby server.
/// </summary>
internal interface IInjectableRequest2 : IServiceRequest<RosterList>
{
}
