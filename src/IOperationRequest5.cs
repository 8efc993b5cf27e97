using Svelto.ServiceLayer;

/// <summary>
/// Answers with the status of the player's account.
/// </summary>
internal interface IOperationRequest5 : IServiceRequest, IAnswerOnComplete<ProfileSettings>
{
}
