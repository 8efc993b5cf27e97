using Svelto.ServiceLayer;

/// <summary>
/// Accepts the pending party invite.
/// </summary>
internal interface AcceptInviteRequest : IServiceRequest, IAnswerOnComplete
{
}
