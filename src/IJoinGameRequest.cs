using Svelto.ServiceLayer;

/// <summary>
/// Joins the chat channel that a name, type and password give, and answers with the channel.
/// </summary>
internal interface IJoinGameRequest : IServiceRequest<ResourceEntry2>, IAnswerOnComplete<PlatoonInfo>
{
}
