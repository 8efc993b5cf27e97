using Svelto.ServiceLayer;

/// <summary>
/// Uploads the player state that it is given.
/// </summary>
internal interface IOperationRequest2 : IServiceRequest<PlayerStateData>, IAnswerOnComplete
{
}
