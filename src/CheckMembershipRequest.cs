/*
 * Service request that answers with an InviteRequestResponse on completion, plus an Execute12
 * call.
 */
using Svelto.ServiceLayer;

internal interface CheckMembershipRequest : IServiceRequest, IAnswerOnComplete<InviteRequestResponse>
{
    void Execute12();
}
