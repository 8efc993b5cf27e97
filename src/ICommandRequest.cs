using Svelto.ServiceLayer;

/// <summary>
/// Sends the player's cube permissions to the server.
/// </summary>
internal interface ICommandRequest : IServiceRequest<CubePermissions>, IAnswerOnComplete
{
}
