using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Accepts the friend invite of the injected player and answers with the new friend list.
/// </summary>
internal interface AcceptFriendInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>, IServiceRequest
{
}
