using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Rejects the named player's friend invite; answers with the friend list.
/// </summary>
interface RejectFriendInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
