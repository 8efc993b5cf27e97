using Svelto.ServiceLayer;

/// <summary>
/// Kicks the named player from the custom game session.
/// </summary>
interface KickRequest : IServiceRequest<TextHolder>, IAnswerOnComplete<KickResult>
{
}
