using Svelto.ServiceLayer;

/// <summary>
/// Sets the player's metadata at login.
/// </summary>
internal interface EmailCheckRequest : IServiceRequest, IAnswerOnComplete
{
}
