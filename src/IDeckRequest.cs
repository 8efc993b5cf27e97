using Svelto.ServiceLayer;

/// <summary>
/// Sends the ids that a holder gives to the server.
/// </summary>
internal interface IDeckRequest : IServiceRequest<IdListHolder>, IAnswerOnComplete<IdListHolder>
{
}
