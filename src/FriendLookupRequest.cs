using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Sends a friend invite to the named player; answers with the friend list.
/// </summary>
internal interface FriendLookupRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
