using Svelto.ServiceLayer;

/// <summary>
/// Runs an operation of the player on the server that takes no parameters.
/// </summary>
internal interface IPhotonOperation : IServiceRequest, IAnswerOnComplete
{
}
