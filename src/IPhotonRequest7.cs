using Svelto.ServiceLayer;

/// <summary>
/// Sends the garage slot that an id gives and answers with the id.
/// </summary>
internal interface IPhotonRequest7 : IServiceRequest<ConnectionId>, IAnswerOnComplete<ConnectionId>
{
}
