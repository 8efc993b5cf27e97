using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Service request that takes a friend's name and answers with the friend list that is left.
/// </summary>
internal interface CancelFriendInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
