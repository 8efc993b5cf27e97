using Svelto.ServiceLayer;

/// <summary>
/// Loads the fallback image definitions, before the menu scene.
/// </summary>
internal interface FallbackImageDefinitionsRequest : IServiceRequest<bool>, IAnswerOnComplete<long>
{
}
