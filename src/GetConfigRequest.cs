using Svelto.ServiceLayer;

/// <summary>
/// Loads the game's configuration.
/// </summary>
internal interface GetConfigRequest : IServiceRequest, IAnswerOnComplete<PlaceholderComponent>
{
}
