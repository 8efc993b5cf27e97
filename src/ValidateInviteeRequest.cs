using Svelto.ServiceLayer;

/// <summary>
/// Checks that a player may be invited, by name.
/// </summary>
interface ValidateInviteeRequest : IServiceRequest<string>, IAnswerOnComplete<bool>
{
}
