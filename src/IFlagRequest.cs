using Svelto.ServiceLayer;

/// <summary>
/// Turns a flag of the player on the lobby server on or off.
/// </summary>
internal interface IFlagRequest : IServiceRequest<bool>, IAnswerOnComplete
{
}
