using Svelto.ServiceLayer;

/// <summary>
/// Loads the player's score snapshot.
/// </summary>
interface LoginRequest3 : IServiceRequest, IAnswerOnComplete<ScoreSnapshot>
{
}
